/*
 * Loads scenes by build index behind either an overlay or a simple panel, and tracks the
 * LoaderChunk components that announce themselves. A plain load waits briefly and then loads in
 * one step; an async load drives progressSlider from the operation's progress. Both paths wait one
 * fixed update, clear isLoading, hide the panels and raise onLevelLoadingDone. Chunks are added
 * through ProcessNewChunk and removed by destroying their GameObjects, with onChunckUnloaded
 * raised before each destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Loader : MonoBehaviour
{
	public delegate void LevelLoadingEvent(int levelIdx);
	public event LevelLoadingEvent onLevelLoadingStarted;
	public event LevelLoadingEvent onLevelLoadingDone;

	public delegate void ChunkLoadingEvent(LoaderChunk chunk);
	public event ChunkLoadingEvent onChunckLoaded;
	public event ChunkLoadingEvent onChunckUnloaded;

	/// <summary>
	/// Id of the chunk processed last; UnloadAllChunks sets it to -1, while UnloadChunk leaves it
	/// unchanged.
	/// </summary>
	public int loadedChunkId { get; private set; }
	public bool isLoading{get; private set;}

	public List<LoaderChunk> loadedChunks;
	public MenuPanel loaderOverlay;
	public MenuPanel loaderSimple;

	public Slider progressSlider;
	public Text messageText;

	public RawImage loadingTextureContainer;
	public Texture2D[] loadingTextures;
	public Texture2D defaultTexture;

	void Start()
	{
		loadedChunks = new List<LoaderChunk>();

		isLoading = false;
	}

	public void LoadLevel(int levelIdx, bool additive=false, bool async=false, bool withOverlay=true)
	{
		OnStartedLoading(withOverlay, levelIdx);

		if (withOverlay)
		{
			UpdateLoadingTexture(levelIdx);
		}

		//close coroutine just for now
		StopAllCoroutines();

		// Because StopAllCoroutines has just run, any load still pending on this component is
		// cancelled and its OnFinishedLoading never runs.
		if (async)
		{
			StartCoroutine(LoadLevelAsync(levelIdx, additive));
		}
		else
		{
			StartCoroutine(LoadLevelLater(levelIdx, additive));
		}
	}

	System.Collections.IEnumerator LoadLevelAsync(int levelIdx, bool additive)
	{
		progressSlider.value = 0;
		progressSlider.gameObject.SetActive(true);
		
		isLoading = true;
		
		AsyncOperation asyncOperation = additive? Application.LoadLevelAdditiveAsync(levelIdx) : Application.LoadLevelAsync(levelIdx);
		
		while (!asyncOperation.isDone)
		{
			progressSlider.value	= asyncOperation.progress;
			
			yield return 0;
		}
		
		progressSlider.value = 1;

		yield return new WaitForFixedUpdate();

		OnFinishedLoading(levelIdx);
	}

	System.Collections.IEnumerator LoadLevelLater(int levelIdx, bool additive)
	{
		isLoading = true;
		progressSlider.gameObject.SetActive(false);
		// WaitForSeconds runs on scaled time, so with timeScale at 0 the wait would never end.
		Time.timeScale = 1;
		yield return new WaitForSeconds(0.1f);

		if (additive)
		{
			Application.LoadLevelAdditive(levelIdx);
		}
		else
		{
			Application.LoadLevel(levelIdx);
		}

		yield return new WaitForFixedUpdate();

		OnFinishedLoading(levelIdx);
	}

	private void OnStartedLoading(bool withOverlay, int levelIdx)
	{
		if (withOverlay)
		{
			loaderOverlay.Show();
		}
		else
		{
			loaderSimple.Show();
		}

		if (onLevelLoadingStarted != null)
			onLevelLoadingStarted(levelIdx);
	}

	private void UpdateLoadingTexture(int loadingLevelIdx)
	{
		//first 3 levels are immutable, so start from 3rd level
		int worldLevelIdx  = loadingLevelIdx - 3 - 1;

		// Example: level index 4 maps to loadingTextures[0] and 5 to loadingTextures[1]; an index
		// of 3 or lower, or one past the array's end, gets defaultTexture.
		if (worldLevelIdx >= 0 && worldLevelIdx < loadingTextures.Length)
		{
			loadingTextureContainer.texture = loadingTextures[worldLevelIdx];
		}
		else
		{
			loadingTextureContainer.texture = defaultTexture;
		}
	}

	private void OnFinishedLoading(int levelIdx)
	{
		isLoading = false;
		
		// Both panels are hidden, whichever one was shown.
		loaderOverlay.Hide();
		loaderSimple.Hide();
		
		if (onLevelLoadingDone != null)
			onLevelLoadingDone(levelIdx);
	}

	public void ProcessNewChunk(LoaderChunk chunk)
	{
		if (onChunckLoaded != null)
			onChunckLoaded(chunk);


		// Handlers have already run before the chunk enters loadedChunks and before loadedChunkId
		// changes.
		loadedChunks.Add(chunk);
		loadedChunkId = chunk.chunkId;
	}

	public void UnloadAllChunks()
	{
		int i = 0;

		while (i<loadedChunks.Count)
		{
			if (onChunckUnloaded != null)
				onChunckUnloaded(loadedChunks[i]);

			Destroy (loadedChunks[i].gameObject);

			++i;
		}

		loadedChunkId = -1;
		loadedChunks.Clear();
	}

	public void UnloadChunk(int chunkId)
	{
		// Matches are collected first, because removing inside the forward loop would shift later
		// indices; every chunk sharing the id is removed.
		Stack<LoaderChunk> removeItems = new Stack<LoaderChunk>();

		int i = 0;
		while (i<loadedChunks.Count)
		{
			LoaderChunk c = loadedChunks[i];

			if (chunkId == c.chunkId)
			{
				if (onChunckUnloaded != null)
					onChunckUnloaded(c);

				removeItems.Push(c);
			}

			++i;
		}

		while (removeItems.Count > 0)
		{
			LoaderChunk c = removeItems.Pop();

			Destroy(c.gameObject);
			loadedChunks.Remove(c);
		}

		Resources.UnloadUnusedAssets();
	}

	public void UnloadChunk(LoaderChunk chunk)
	{
		if (onChunckUnloaded != null)
			onChunckUnloaded(chunk);
		
		Destroy(chunk.gameObject);
		loadedChunks.Remove(chunk);

		Resources.UnloadUnusedAssets();
	}
}
