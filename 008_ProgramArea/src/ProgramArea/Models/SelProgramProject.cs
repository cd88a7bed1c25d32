/*
 * XML-serialized project root carrying the application version, the controller type, the
 * collection of ProgData entries and one flag per user-defined item. The flag array is created
 * lazily, with every entry false and its size taken from RuntimeConstants, when it is read before
 * the serializer or a caller has assigned it.
 */
using EditArea.Constants;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using AIProtocol = IFRegProtocol.FENROREXProtocol;

namespace ProgramArea.Models
{
    [XmlRoot("SelProgramProject")]
    public class SelProgramProject
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public SelProgramProject()
        {
        }

        /// <summary>
        /// コントローラー側制御周期保有バージョン（ApplicationType.Ver3.14.0以降の場合にのみ有効）
        /// </summary>
        [XmlElement("AppVersion")]
        public string AppVersion { get; set; }

        /// <summary>
        /// AIPコントローラ識別（オリセンプロダクト識別）
        /// </summary>
        [XmlElement("CtrlrType")]
        public string CtrlrType { get; set; }

        /// <summary>
        /// プログラムのバイナリデータ
        /// </summary>
        [XmlArray("ProgDataCollection")]
        [XmlArrayItem("ProgData")]
        public Collection<ProgData> ProgDataCollection { get; set; }

        [XmlIgnore()]
        private bool[] _isDefinedUserDefinedItem;

        /// <summary>
        /// ユーザ定義アイテム定義の有無
        /// </summary>
        [XmlArray("IsDefinedUserDefinedItem")]
        [XmlArrayItem("Flag")]
        public bool[] IsDefinedUserDefinedItem
        {
            get
            {
                // On first read the array length comes from UserDefinedItemNum, while a
                // deserialized array keeps its own length.
                if (this._isDefinedUserDefinedItem == null)
                {
                    this._isDefinedUserDefinedItem = new bool[RuntimeConstants.GetInstance().UserDefinedItemNum];

                    for (int i = 0; i < RuntimeConstants.GetInstance().UserDefinedItemNum; i++)
                    {
                        this._isDefinedUserDefinedItem[i] = false;
                    }

                }
                return this._isDefinedUserDefinedItem;
            }
            set
            {
                this._isDefinedUserDefinedItem = value;
            }
        }
    }
}
