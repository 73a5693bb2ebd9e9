/// <summary>
/// Achievement identifiers, then machine gun, rocket gun and armor kinds, where each kind enum
/// starts with a none value.
/// </summary>
public enum EAchievementId
{
	drive_cars_4,
	first_victory_1,
	shooting_machinegun_5000,
	kill_enemy_50,
	shooting_missicles_launched_350
}


public enum MachineGunType
{
	none,
	machinegun_1,
	machinegun_2
}


public enum RocketGunType
{
	none,
	rocketgun_1,
	rocketgun_2
}


public enum ArmorType
{
	none,
	armor_low,
	armor_mid,
	armor_high
}
