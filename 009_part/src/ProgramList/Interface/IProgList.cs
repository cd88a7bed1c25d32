/*
 * Declares the data an entry in the program list exposes: number, data, symbol and flags.
 */
namespace ProgramList.Interface
{
    public  interface IProgList
    {
        string PrgNo { get; set; }
        string ItemData { get; set; }
        bool IsRead { get; set; }
        string Symbol { get; set; }
        bool IsCreated { get; set; }
    }
}
