/*
 * Kinds of orchard damage, parsed from H, W or F codes.
 */
namespace Maryblyt7.Core
{
	public enum Trauma
	{
		None,
		Hail,
		Wind,
		Frost
	}
}
