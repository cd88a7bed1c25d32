/*
 * Declares an internal class RibbonItem that has no members.
 */
namespace Ribbon.Models
{
    class RibbonItem
    {
    }
}
