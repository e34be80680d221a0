// Stands in for the PathologicalGames pooling package: no member of the pool is called, so it is empty.
namespace PathologicalGames {
	public class SpawnPool : UnityEngine.MonoBehaviour {}
}
