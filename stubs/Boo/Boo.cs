// Stand-in for the Boo language library: the scripts import the namespace and use nothing in it,
// so it holds one empty marker type to exist at all.
namespace Boo
{
	public static class Lang
	{
	}
}
