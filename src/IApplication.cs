/*
 * Narrow view of the shell that Application implements: dirty flag, model, state and undo.
 */
namespace Ixsalix
{
    public interface IApplication
    {
        bool Dirty{ get;set; }
        Model Model{ get; }
        ApplicationState State { get; }
        void PushUndoStack(IApplicationData value);
    }
}
