/*
 * Editor modes kept in Application.State, which starts as Initial.
 */
namespace Ixsalix
{
    public enum ApplicationState
    {
        Initial = 0,
        Editing = 1,
        AddingConnection = 2,
        Solution = 3,
    }
}
