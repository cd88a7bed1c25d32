/*
 * One editable value of a command, paired with a string identifier. DisplayDialog takes
 * collections of these in and returns them after editing.
 */
using System;


namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// 詳細ダイアログプロパティ構造体
    /// </summary>
    [Serializable]
    public class PropertyData
    {
        #region プライベート変数
        /// <summary>
        /// The value is typed object, so readers must cast it to the type its identifier implies.
        /// The fields are protected, so subclasses can set them without the properties.
        /// </summary>
        protected object m_propertyValue;
        protected string m_propertyIdentifier = string.Empty;
        #endregion


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PropertyData()
        {

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="identifier">識別子</param>
        /// <param name="value">値</param>
        public PropertyData(string identifier, object value)
        {
            // Stores both arguments as given; a null identifier replaces the empty-string default.
            m_propertyIdentifier = identifier;
            m_propertyValue = value;
        }

        #region Xmlプロパティ
        /// <summary>
        /// 識別子アクセサ
        /// </summary>
        public string PropertyIdentifier
        {
            get
            {
                return m_propertyIdentifier;
            }
            set
            {
                m_propertyIdentifier = value;
            }
        }

        /// <summary>
        /// 値アクセサ
        /// </summary>
        public object PropertyValue
        {
            get
            {
                return m_propertyValue;
            }
            set
            {
                m_propertyValue = value;
            }
        }
        #endregion
    }
}
