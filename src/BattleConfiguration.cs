/// <summary>
/// Settings of one battle: match and shop times, respawn delay, money and the number of bots.
/// </summary>
[System.Serializable]
public class BattleConfiguration
{
    public int timerGame;           // match length, seconds of game time
    public float timerPurchase;     // shop time, real seconds
    public float timerSpawn;        // delay before a respawn, seconds
    public int startMoney;
    public int moneyForKills;       // shop bonus per kill after a death
    public int countBots;
}

/// <summary>
/// One car of the shop: its price and the tuning MachineParametrs applies.
/// </summary>
[System.Serializable]
public class CarConfiguration
{
    public int priceCar;
    public int strength;
    public float maxSpeed;
    public float acceleration;
    public float collisionDamage;
}
