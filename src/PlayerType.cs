/// <summary>
/// An agent's side; Scenes makes the bomber Terrorist and the defuser CounterTerrorist.
/// </summary>
public enum PlayerType { Terrorist, CounterTerrorist };
