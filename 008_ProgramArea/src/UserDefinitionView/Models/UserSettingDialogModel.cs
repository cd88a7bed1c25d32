/*
 * Holds the name and explanation being edited in the user-definition settings dialog. It checks
 * the name against three rules: it must not be blank, it must fit an encoded byte limit, and it
 * must not repeat a name already in use. The name given to the constructor is kept, so leaving the
 * name unchanged is not reported as a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EditArea.Constants;
using SelCommon;
using Prism.Mvvm;

namespace UserDefinitionView.Models
{
    internal enum SettingNameErrors
    {
        OK,
        Empty,
        OverBytes,
        Duplication
    }

    internal class UserSettingDialogModel : BindableBase
    {
        #region Fields
        private string _userName;
        /// <summary>
        /// The name the dialog opened with; it is never changed, so the duplicate check can exempt
        /// it.
        /// </summary>
        private readonly string _defaultUserName;

        private string _explanation;

        private IEnumerable<string> userDefinedNames;
        #endregion

        #region Properties
        internal string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        internal string Explanation
        {
            get { return _explanation; }
            set { SetProperty(ref _explanation, value); }
        }
        #endregion

        #region Constructors
        internal UserSettingDialogModel(string name, string explanation, IEnumerable<string> definedNames)
        {
            UserName = name;
            _defaultUserName = name;
            Explanation = explanation;
            this.userDefinedNames = definedNames;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Checks run in order and the first failure wins, so a whitespace-only name is Empty and a
        /// long duplicate is OverBytes.
        /// </summary>
        internal SettingNameErrors GetSettingError()
        {
            if (String.IsNullOrWhiteSpace(this.UserName))
            {
                return SettingNameErrors.Empty;
            }
            else if (EncoderUtils.GetEncoding().GetByteCount(UserName) > StaticConstants.UserDefinitionNameMaxBytes)
            {
                return SettingNameErrors.OverBytes;
            }
            else if (this.userDefinedNames.Contains(this.UserName) && !this._defaultUserName.Equals(this.UserName))
            {
                return SettingNameErrors.Duplication;
            }
            return SettingNameErrors.OK;
        }
        #endregion
    }
}
