// CommonDefine is declared as a namespace (Management/CommonDefine.cs) while StateUseVariable, StateUseOutPortFlag and
// DefinedControllerData (namespace ...Data) write CommonDefine.X as if it were a type: this alias lets them find it.
global using CommonDefine = Fenrorex.Common.SelFunctionBlock.Management.CommonDefine;
