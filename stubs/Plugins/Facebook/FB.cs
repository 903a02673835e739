// Stands in for the old Facebook SDK for Unity (v5/v6): FB with its nested loader base, the IFacebook
// interface, FBComponentFactory and the platform components. Nothing here signs in: the game only has the
// SDK's two loader files, which name a platform component and are never started.
using UnityEngine;

public sealed class FB : ScriptableObject
{
	/// <summary>A loader names the platform's IFacebook component.</summary>
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
	}
}

public interface IFacebook
{
}

public class EditorFacebook : MonoBehaviour, IFacebook
{
}

public class IOSFacebook : MonoBehaviour, IFacebook
{
}
