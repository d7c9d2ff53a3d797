/*
 * Spawns car prefabs from Resources. A car id and player number first resolve to that player's
 * default outfit.
 */
using UnityEngine;

public class CarLoader : MonoBehaviour {

    public CarLoader() {}


    public Car LoadCar(CarID carId, int player, bool isAI)
    {
        return LoadCar(SingletonBase<SkinManager>.Instance.GetDefaultOutfit(carId, player == 1), player, isAI);
    }

    public Car LoadCar(SportsCustomOutfit outfit, int player, bool isAI)
    {
        // The outfit's character and the player number select the prefab, so character formula for
        // player 1 loads NewCars/formula_1.
        GameObject g = (GameObject)Instantiate(Resources.Load("NewCars/" + outfit.character + "_" + player), new Vector3(-250, 0, 0), Quaternion.identity);
        g.GetComponent<Car>().LoadOutfit(outfit);
        g.GetComponent<Car>().IsPlayer = !isAI;
        return g.GetComponent<Car>();
    }
}
