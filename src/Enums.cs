/// <summary>
/// The game's own enums, shared by the scripts. Value rules: a state, type or character
/// that a field starts at is the first member (value 0); COUNT and Count close the loops
/// that walk an enum, so they come last.
/// </summary>

// RUN is 0, so a run starts unpaused.
public enum GameState { RUN, PAUSED }

// Indexes SoundsManager's clips.
public enum SoundType { COIN, BOOP, GRENADE }

public enum SoundscapeType { None }

// In order of strength, as Obstacle.CanPierce compares them.
public enum Piercing { None, Flesh, Wood, Metal }

// None is the plain gib.
public enum DestructionEffect { None, Fire, Laser, Electricity }

public enum WeaponType { Pistol, M16, Shotgun, Laser, RPG, Chainsaw, Lightning }

// Coin is pickupPrefabs[0].
public enum PickupType { Coin, Weapon, Speed, Shield, Magnet }

// HAWK is 0 and COUNT (11) last; the names build PlayerPrefs keys, so none share a value.
public enum CharacterType { HAWK, BADGER, PATRIOT, METALMAN, SHADOW, CYCLONE, BLUR, STARK, THOR, HULK, SUPER, COUNT }

// MAGNET first: GameData loads and saves from MAGNET up to COUNT.
public enum UpgradeItemType { MAGNET, PISTOL, M16, SHOTGUN, LASER, ROCKET, LIGHTNING, COUNT }

public enum AchievementType { SIDEKICK, HERO, BERSERKER, SMASH, SHIELD }

// Hop is 0 and Count last; Tutorial.triggers is indexed by these values.
public enum TutorialTriggerType { Hop, TurnLeft, TurnRight, ShootLeft, ShootUp, Clear, Count }

public enum FencingType { Interior, Entrance, Exit, EntranceLeft, EntranceIsland, ExitIndex3, ExitIndex4, DoubleEntrance, DoubleExit }

// The four orientations index the slice's prefab lists; RANDOM picks one.
public enum ObstacleOrientation { RANDOM = -1, BACK, FRONT, LEFT, RIGHT }

// NONE is -1, the value the int overload of createObstacle takes for no goal.
public enum GoalType { NONE = -1 }

// Indices into PrefabFactory.buildingPrefabs.
public enum BuildingType { Town2BackParkingLeft, Town2BackLeft, Town2BackParkingRight, Town2BackRight, Town4BackLeft, Town4BackRight }

// Column indices of the gas station's pumps.
public enum TownTile { GasStationLeft = 0, GasStationRight = 9 }

// Indices into PrefabFactory.gasStationPrefabs.
public enum GasStationTile { Left, Right, LeftBuilding, RightBuilding, Sign }

// Quarter turns about the vertical axis.
public enum ZAxisRotation { Z0, Z90, Z180, Z270 }

public enum Platform { GOOGLE }

public enum DeathState { Damage }

public enum Direction { None, Left, Right, Back, Forward }
