/*
 * Causes of wetness; Parser yields Dew for D codes and Fog for F codes.
 */
namespace Maryblyt7.Core
{
	public enum WetnessType
	{
		Dew,
		Fog,
		Rain
	}
}
