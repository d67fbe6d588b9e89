/*
 * Declares serializable enums shared by the game: screen aspect categories, power-up kinds, level
 * progress states and standby menu states.
 */
using UnityEngine;

[System.Serializable]
public enum ScreenRatio { iPad, iPhone4, Normal}

[System.Serializable]
public enum PowerUPsType {ExtraTime, CoinX2, Magnet, SuperJump, Skateboard, Motocycle, RandomPUs, Fever}

[System.Serializable]
public enum LevelStatus {Unstarted, Started, Fever, Paused, Finished}

[System.Serializable]
public enum StandByStatus {Idle, CharMenu, CartMenu, SubMenu}
