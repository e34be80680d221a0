using UnityEngine;

/// <summary>
/// A part of the game that GameManager passes each lifecycle call to. Every call does nothing
/// unless overridden.
/// </summary>
public abstract class GameplayExtension : MonoBehaviour {
	public virtual void Initialize() {}
	public virtual void StartGame() {}
	public virtual void PauseGame() {}
	public virtual void UnpauseGame() {}
	public virtual void EndGame(GameManager.EndGameType endGameType) {}
	public virtual void SaveAll() {}
}
