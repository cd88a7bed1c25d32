/*
 * Pairs a program number with its ProgramModel. ProgramAreaData adds these to ItemCollection, and
 * ItemArrayViewModel reads both values from one.
 */
using EditArea.Models;

namespace ProgramArea.Models
{
    public class ItemArrayInfo
    {
        public string ProgNo { get; set; }
        public ProgramModel ProgModel { get; set; }
        public ItemArrayInfo(string progNo, ProgramModel progModel)
        {
            this.ProgNo = progNo;
            this.ProgModel = progModel;
        }
    }
}
