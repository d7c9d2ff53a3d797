/// <summary>
/// Receives update and late-update ticks, both with and without a delta time.
/// </summary>
public interface IUpdateEventsListener
{
    void OnUpdate();
    void OnLateUpdate();
    void OnUpdateDeltaTime(float deltaTime);
    void OnLateUpdateDeltaTime(float deltaTime);
}
