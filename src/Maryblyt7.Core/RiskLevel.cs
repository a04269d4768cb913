/*
 * Blossom infection risk from lowest to highest; GetBhwtrString prints L, M, H or I.
 */
namespace Maryblyt7.Core
{
	public enum RiskLevel
	{
		Low,
		Medium,
		High,
		Infection
	}
}
