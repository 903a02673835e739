using static FB;

namespace Facebook
{
	public class EditorFacebookLoader : CompiledFacebookLoader
	{
		protected override IFacebook fb
		{
			get
			{
				return FBComponentFactory.GetComponent<EditorFacebook>();
			}
		}
	}
}
