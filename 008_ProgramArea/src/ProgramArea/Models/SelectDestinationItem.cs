/*
 * Empty bindable model that adds no members to BindableBase.
 */
using Prism.Mvvm;

namespace ProgramArea.Models
{
    public class SelectDestinationItem : BindableBase
    {
    }
}
