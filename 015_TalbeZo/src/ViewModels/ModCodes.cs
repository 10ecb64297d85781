/*
 * Numbers modifier kinds contiguously from 0 to 19; NUM_MOD_CODES, 20, is one past MOD_ADD and
 * equals the count of codes.
 */
namespace TalbeZo.ViewModels
{
    public enum ModCodes
    {
		MOD_NONE = 0,
		MOD_WITH = 1,
		MOD_NO = 2,
		MOD_EXTRA = 3,
		MOD_SIDE = 4,
		MOD_MESSAGE  = 5,
		MOD_SUBSTITUTE = 6,
		MOD_FOR = 7,
		MOD_DELETED = 8,
		MOD_SUBSTITUTE_EXTRA =9,
		MOD_SUBSTITUTE_SIDE =10,
		MOD_INACTIVE =11,
		MOD_PRINTED_DELETED =12,
		MOD_CANCELED = 13,
		MOD_LIGHT = 14,
		MOD_HEAVY = 15,
		MOD_ONLY = 16,
		MOD_HALF = 17,
		MOD_QUARTER = 18,
		MOD_ADD = 19,
		NUM_MOD_CODES = 20 
    }
}
