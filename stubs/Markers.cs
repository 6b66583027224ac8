// Stand-ins for ArabicSupport and MovementEffects, which the scripts only name in using lines.
namespace ArabicSupport
{
	public static class Marker { }
}

namespace MovementEffects
{
	public static class Marker { }
}
