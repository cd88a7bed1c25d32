using Fenrorex.Common.SelFunctionBlock;

namespace DataManager
{
    /// <summary>
    /// The program's one DataManagement (controller limits and usage counts), set at start-up and used by
    /// the edit area, monitors, ribbon and program area (DataManager.ParameterData.DataManagementInstance).
    /// </summary>
    public static class ParameterData
    {
        public static DataManagement DataManagementInstance { get; set; } = new DataManagement();
    }
}
