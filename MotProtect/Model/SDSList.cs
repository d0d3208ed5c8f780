/*
 * Enumerates Delta, Star and Starter with the fixed values 0, 1 and 2.
 */
namespace MotProtect.Model
{
	public enum SDSList
	{
    Delta = 0,
    Star = 1,
    Starter = 2
	}
}
