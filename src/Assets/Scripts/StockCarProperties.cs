using UnityEngine;

public class StockCarProperties : MonoBehaviour
{
    public int requiredLevel;
    public float stockCarViewDistance;
    public string carType;
    public string fuelType;
    public float weight;
    public float stockTorque;
    public float stockTopSpeed;
    public float stockHandling;
    public float stockGearDelay;
    public float stockOffroadAbility;
}
