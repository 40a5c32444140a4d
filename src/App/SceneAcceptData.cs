/*
 * Abstract, empty base type for data passed to a scene.
 */
namespace App {
	public abstract class SceneAcceptData {
		protected SceneAcceptData() {
		}
	}
}
