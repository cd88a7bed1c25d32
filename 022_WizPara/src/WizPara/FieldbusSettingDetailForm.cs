/*
 * Gives this form's private parameter key a constructor that pairs a parameter category with a
 * parameter number, so one value names one parameter.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.XPath;
using Fenrorex.CustomControl.NumericTextBox;
using Fenrorex.Common.WizPara;
using EuroSci;

namespace WizPara
{
  public partial class FieldbusSettingDetailForm : Form
  {
#region struct IndexParameter

    private partial struct IndexParameter
    {
        /// <summary>
        /// Stores both arguments as given with no range check, so every number from 0 to 65535 is
        /// accepted.
        /// </summary>
        public IndexParameter( TypePara ctgry, ushort noPara )
        {
            Category = ctgry;
            NoParameter = noPara;
        }
    }

    #endregion

}
}
