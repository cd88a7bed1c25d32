/*
 * Empty payload class: its instances hold no data, so only the publish itself conveys anything.
 */
namespace EventAggregator
{
    public class GetPropertyDataValue
    {
    }
}
