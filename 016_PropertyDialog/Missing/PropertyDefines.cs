// Combo indexes of the velocity / acceleration pages (SAVDPropertyDataManagement: VelocityData and ProportionVels follow
// TypeSettingVel 0, ProportionVlmx follows 1; AccelerationData and ProportionAccs follow TypeSettingAccDcl 0).
namespace Fenrorex.Sel.Property.Management
{
    internal static class PropertyDefines
    {
        internal enum TypeSettingVel { VelProportion = 0, VelMax = 1 }

        internal enum TypeSettingAccDcl { AccDclProportion = 0 }
    }
}
