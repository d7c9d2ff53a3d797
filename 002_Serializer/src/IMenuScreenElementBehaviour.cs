/// <summary>
/// Callbacks a menu screen element receives when it is shown or closed.
/// </summary>
public interface IMenuScreenElementBehaviour
{
    void OnShowMenuScreenElement();
    void OnCloseMenuScreenElement();
}
