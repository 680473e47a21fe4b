// Stand-in for the appearance settings type (DevExpress, not served): only the type the 001
// interfaces name, no painting behind it.
namespace DevExpress.Utils
{
    public class AppearanceObject
    {
    }
}
