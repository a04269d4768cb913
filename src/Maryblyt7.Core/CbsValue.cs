/*
 * Pairs an integer CBS value with its prediction type, CMS or CBS.
 */
namespace Maryblyt7.Core
{
	public enum CbsPreditionType
	{
		CMS = 0,
		CBS = 1
	}

	public struct CbsValue
	{
		public int Value;
		public CbsPreditionType Type;
	}
}
