using System;
using System.Collections.ObjectModel;
using System.Linq;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property;

namespace AssistSELProgram.Tests.PropertyDialog
{
    // Creates a command's item as the edit area does and fills it as a finished dialog leaves it.
    internal static class Pd
    {
        /// <summary>
        /// Controller defaults to 19. Marking the item completed lets PropertyToProgram build lines
        /// as it would after a finished dialog.
        /// </summary>
        internal static BasePropertyItem Item(string command, string values, byte controller = 19)
        {
            var item = GenerateItemData.GeneratePropertyItemData(command, controller, new DataManagement());
            item.SetPropertyData(Data(values));
            item.IsConpletedSetting = true;
            return item;
        }

        // "Id=value Id=value"; True/False are check boxes
        internal static Collection<PropertyData> Data(string values) => new Collection<PropertyData>(values.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(p => p.Split('=')).Select(a => new PropertyData(a[0], bool.TryParse(a[1], out var b) ? b : a[1])).ToList());

        // The SEL lines after the title comment, "[N][condition] command operand1 operand2" joined by " | "
        internal static string Sel(string command, string values, byte controller = 19)
        {
            var item = Item(command, values, controller);
            // A false result returns a marker string, so the assertion shows it rather than an
            // empty list.
            if (!item.PropertyToProgram()) return "not completed";
            // Line comments are dropped. Not and Condition are written with no space between them,
            // so a negated flag 600 shows as "N600".
            return string.Join(" | ", item.StepDataList.Where(s => !s.IsLineComment)
                .Select(s => $"{s.Not}{s.Condition} {s.Command} {s.Operand1} {s.Operand2}".Trim()));
        }

        // Errors CheckError gives after one property is set to a value, as "index:message"
        internal static string Check(string command, string id, string value, byte controller = 19)
        {
            // Starts from the item's default properties rather than Item, so only the one value
            // differs and the item is not marked completed.
            var item = GenerateItemData.GeneratePropertyItemData(command, controller, new DataManagement());
            var data = item.GetPropertyData();
            // An id the command lacks gives -1, and the indexer below then throws.
            var i = data.ToList().FindIndex(d => d.PropertyIdentifier == id);
            data[i] = new PropertyData(id, value);
            return Errors(item, data);
        }

        /// <summary>
        /// Line breaks in messages become spaces, so multi-line errors compare as one line. Errors
        /// are joined by ";" in CheckError's order.
        /// </summary>
        internal static string Errors(BasePropertyItem item, Collection<PropertyData> data) =>
            string.Join(";", item.CheckError(data).Select(e => e.Key + ":" + e.Value.Replace("\r\n", " ").Replace("\n", " ")));
    }
}
