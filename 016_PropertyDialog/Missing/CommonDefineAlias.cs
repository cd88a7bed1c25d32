// 019 declares CommonDefine as a namespace; part 016 writes CommonDefine.X after "using ...Management;" as if it were
// a type (as 019's own files do): this alias lets those files find it.
global using CommonDefine = Fenrorex.Common.SelFunctionBlock.Management.CommonDefine;
