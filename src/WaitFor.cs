/*
 * Coroutine helper that yields null once per frame, frameCount times.
 */
using System.Collections;

public static class WaitFor {
	public static IEnumerator Frames(int frameCount) {
		while (frameCount > 0) {
			frameCount--;
			yield return null;
		}
	}
}
