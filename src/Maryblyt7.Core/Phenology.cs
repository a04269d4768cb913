/*
 * Growth stages; Parser maps codes such as PF, GT and D to these.
 */
namespace Maryblyt7.Core
{
	public enum Phenology
	{
		GreenTip,
		Bloom,
		PetalFall,
		PostBloom,
		Dormant,
		SilverTip,
		Other
	}
}
