/*
 * Holds one row of the symbol merge: a program number, its project-side and controller-side
 * symbols, and the chosen copy direction. Only Direction can change after construction. It raises
 * PropertyChanged, so the arrow shown for the row follows it.
 */
using Prism.Mvvm;

namespace ProgramArea.Models
{
    internal class MergeSymbolItemModel : BindableBase
    {
        #region privates

        private DirectionEnums _direcion;

        #endregion privates

        #region properties

        public string ProgNo { get; private set; }

        public string ProjectSymbol { get; private set; }

        public string ControllerSymbol { get; private set; }

        public DirectionEnums Direction
        {
            get { return _direcion; }
            set { SetProperty(ref _direcion, value); }
        }

        #endregion properties

        #region public methodss

        internal MergeSymbolItemModel(string progNo, string projectSymbol, string controllerSymbol, DirectionEnums dir)
        {
            this.ProgNo = progNo;
            this.ProjectSymbol = projectSymbol;
            this.ControllerSymbol = controllerSymbol;
            this.Direction = dir;
        }

        /// <summary>
        /// Toggles between the two real directions: None or ControllerToProject becomes
        /// ProjectToController, and ProjectToController becomes ControllerToProject, so once chosen
        /// a row never returns to None.
        /// </summary>
        internal void ChangeDirection()
        {
            switch (Direction)
            {
                case DirectionEnums.None:
                case DirectionEnums.ControllerToProject:
                    Direction = DirectionEnums.ProjectToController;
                    break;

                case DirectionEnums.ProjectToController:
                    Direction = DirectionEnums.ControllerToProject;
                    break;

                default:
                    break;
            }
        }

        #endregion public methods
    }
}
