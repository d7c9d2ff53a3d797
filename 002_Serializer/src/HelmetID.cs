/// <summary>
/// The helmets a backdrop car can wear (BackgroundScene.sceneHelmets); the value is the helmet id
/// that LoadCar takes.
/// </summary>
public enum HelmetID
{
    None = -1,
}
