using System.Windows;

using ProgramArea.Interfaces;
using ProgramArea.Models;

namespace ProgramArea.Models
{
    /// <summary>
    /// Indicates how to issue "Proj->to PLC" command or "PLC->To Proj" command. 
    /// </summary>
    enum DirectionEnums
    {
        /// <summary>
        /// No copy is required.
        /// </summary>
        None,

        /// <summary>
        /// Project to controller
        /// </summary>
        ProjectToController,

        /// <summary>
        /// Controller to project.
        /// </summary>
        ControllerToProject,


    }
}
