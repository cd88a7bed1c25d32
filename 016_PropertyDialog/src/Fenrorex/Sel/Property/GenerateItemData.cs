/*
 * Supplies the data the property editor is built from. GetItemContentsData reads a list of item
 * categories from an XML resource embedded in the assembly, chosen by controller model.
 * GeneratePropertyItemData builds a per-command property item that wraps the matching
 * PropertyDataManagement. Both methods take the controller model as a byte and read it as
 * CommonDefine.TypeController, and unsupported models end in ArgumentOutOfRangeException.
 * GeneratePropertyItemData also builds items for commands that DisplayPropertyDialog.DisplayDialog
 * opens no window for, and rejects five commands outright.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;


namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// Keeps no state: every call reads or builds fresh objects, and nothing is cached between
    /// calls.
    /// </summary>
    public static class GenerateItemData
    {
        #region パブリックメソッド
        /// <summary>
        /// ItemContentsDataを取得する
        /// </summary>
        /// <param name="typeController">対象コントローラの機種</param>
        /// <returns>項目リスト</returns>
        public static Collection<ItemContentsData> GetItemContentsData(byte typeController)
        {
            // Only a starting value. On success it is replaced by the deserialized list; on
            // failure the exception propagates, so this empty list is never returned.
            Collection<ItemContentsData> outData = new Collection<ItemContentsData>();
            StreamReader reader = null;
            XmlSerializer x = null;
            try
            {
                string resource = string.Empty;
                // The five XSEL models share one resource, and IAM and RSEL each have their own.
                // Any other value throws before a resource is opened, including bytes that match
                // no enum member. Example: a byte equal to TypeController.XSELP loads the XSELRA
                // resource.
                switch ((Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController)typeController)
                {
                    case Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController.XSELRA:
                    case Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController.XSELP:
                    case Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController.XSELE:
                    case Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController.XSELS:
                    case Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController.XSELD:
                        resource = @"Fenrorex.Sel.Property.Data.ItemContentsData-XSELRA.xml";
                        break;
                    case Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController.IAM:
                        resource = @"Fenrorex.Sel.Property.Data.ItemContentsData-IAMortion.xml";
                        break;
                    case Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController.RSEL:
                        resource = @"Fenrorex.Sel.Property.Data.ItemContentsData-RSEL.xml";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // GetManifestResourceStream returns null when no resource has that exact name, and
                // the StreamReader constructor then throws ArgumentNullException. The names above
                // must therefore match the full manifest resource names.
                reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(resource));
                // XmlSerializer maps the public read/write properties of ItemContentsData and
                // ignores its DataContract attributes. The XML must therefore use CategoryName and
                // ItemNameList elements under the root element ArrayOfItemContentsData.
                x = new XmlSerializer(typeof(Collection<ItemContentsData>));
                outData = (Collection<ItemContentsData>)x.Deserialize(reader);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs whether deserialization succeeded or threw. Closing the reader also closes
                // the embedded resource stream beneath it.
                if (reader != null) { reader.Close(); }
                if (x != null) { x = null; }
            }
            return outData;
        }

        /// <summary>
        /// プロパティ編集に必要な情報を生成する
        /// </summary>
        /// <param name="itemName">項目名称</param>
        /// <param name="typeController">対象コントローラの機種</param>
        /// <param name="dataManagement">3D表示に必要なデータを管理する</param>
        /// <returns>プロパティ編集全般に必要な情報</returns>
        public static BasePropertyItem GeneratePropertyItemData(string itemName, byte typeController, Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement)
        {
            try
            {
                // The byte is widened to int and checked against the declared TypeController
                // members. A value matching no member throws here, before the culture changes or
                // any object is created.
                if (!Enum.IsDefined(typeof(Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController), (int)typeController))
                {
                    throw new ArgumentOutOfRangeException();
                }
                // Same culture alignment as in DisplayDialog, done after validation so that a
                // rejected controller type changes nothing.
                CultureInfo.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                CultureInfo.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

                // Most commands get a plain BasePropertyItem around a new PropertyDataManagement
                // built for typeController. DWXX, LEAV, ITER, IFXX, SLCT, BGSR and EXSR get their
                // own item types with the same three arguments. No SetPropertyData call is made
                // here, so the items start from the management object as constructed.
                switch (itemName)
                {
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_HOME:
                        return new BasePropertyItem(dataManagement, new HOMEPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_SVPW:
                        return new BasePropertyItem(dataManagement, new SVPWPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MOVP:
                        return new BasePropertyItem(dataManagement, new MOVPPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MOVL:
                        return new BasePropertyItem(dataManagement, new MOVLPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MVPS:
                        return new BasePropertyItem(dataManagement, new MVPSPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_PATH:
                        return new BasePropertyItem(dataManagement, new PATHPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MCIR:
                        return new BasePropertyItem(dataManagement, new MCIRPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MARC:
                        return new BasePropertyItem(dataManagement, new MARCPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_PUSH:
                        return new BasePropertyItem(dataManagement, new PUSHPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_ARCH:
                        return new BasePropertyItem(dataManagement, new ARCHPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_INPS:
                        return new BasePropertyItem(dataManagement, new INPSPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_INVL:
                        return new BasePropertyItem(dataManagement, new INVLPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_INAD:
                        return new BasePropertyItem(dataManagement, new INADPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_INVR:
                        return new BasePropertyItem(dataManagement, new INVRPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_SCRV:
                        return new BasePropertyItem(dataManagement, new SCRVPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_PBND:
                        return new BasePropertyItem(dataManagement, new PBNDPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_OUTE:
                        return new BasePropertyItem(dataManagement, new OUTEPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_OUTP:
                        return new BasePropertyItem(dataManagement, new OUTPPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_OUTD:
                        return new BasePropertyItem(dataManagement, new OUTDPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_DWXX:
                        return new DWXXItem(dataManagement, new DWXXPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO:
                        return new BasePropertyItem(dataManagement, new EDDOPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_LEAV:
                        return new LEAVItem(dataManagement, new LEAVPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_ITER:
                        return new ITERItem(dataManagement, new ITERPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_IFXX:
                        return new IFXXItem(dataManagement, new IFXXPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDIF:
                        return new BasePropertyItem(dataManagement, new EDIFPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_SLCT:
                        // Unlike DisplayDialog, there is no SLTU case here, so an SLTU name
                        // reaches default and throws.
                        return new SLCTItem(dataManagement, new SLCTPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDSL:
                        return new BasePropertyItem(dataManagement, new EDSLPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_TIMW:
                        return new BasePropertyItem(dataManagement, new TIMWPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_WTIN:
                        return new BasePropertyItem(dataManagement, new WTINPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_COUT:
                        return new BasePropertyItem(dataManagement, new COUTPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_CFLG:
                        return new BasePropertyItem(dataManagement, new CFLGPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EXIT:
                        return new BasePropertyItem(dataManagement, new EXITPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_BGSR:
                        return new BGSRItem(dataManagement, new BGSRPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EXSR:
                        return new EXSRItem(dataManagement, new EXSRPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDSR:
                        return new BasePropertyItem(dataManagement, new EDSRPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_AGRP:
                        return new BasePropertyItem(dataManagement, new AGRPPropertyDataManagement(typeController), itemName);
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_CALC:
                        return new BasePropertyItem(dataManagement, new CALCPropertyDataManagement(typeController), itemName);
                    // These five commands are known names but have no property item, and they
                    // throw the same exception as an unknown name. DisplayDialog returns null for
                    // them instead.
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_PTCH:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_TLMT:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_SETP:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MPLT:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_INCP:
                        throw new ArgumentOutOfRangeException();
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_SAVD:
                        return new BasePropertyItem(dataManagement, new SAVDPropertyDataManagement(typeController), itemName);
                    default:
                        // Also reached for a null itemName.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
}
