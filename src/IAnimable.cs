/// <summary>
/// Something that animates into and out of view, running completeAction when it is done.
/// </summary>
public interface IAnimable
{
    void EnterViewport(System.Action completeAction = null);

    void ExitViewport(System.Action completeAction = null);
}
