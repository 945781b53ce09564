// Stand-in for the SpreadsheetGear library's workbook interface, which no package registry here
// serves. gObj only holds a field of this type and calls nothing on it, so it has no members.
namespace SpreadsheetGear
{
    public interface IWorkbook
    {
    }
}
