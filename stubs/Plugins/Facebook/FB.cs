// Stands in for the old Facebook SDK for Unity (v5/v6): FB with its nested loader base, the IFacebook
// interface, FBComponentFactory and the platform components. Nothing here signs in: the game only has the
// SDK's two loader files, which name a platform component and are never started, and the account binding, which
// asks the player to sign in: no one is signed in here, so the sign-in calls back with an error.
using UnityEngine;

public sealed class FB : ScriptableObject
{
	public static bool IsLoggedIn { get { return false; } }
	public static string AccessToken { get { return ""; } }

	/// <summary>Asks the player to sign in with these permissions; the callback gets the outcome.</summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (callback != null) callback(new FBResult { Error = "not signed in" });
	}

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

public delegate void FacebookDelegate(FBResult result);

/// <summary>The outcome of an SDK call: its error, if any.</summary>
public class FBResult
{
	public string Error;
}
