/*
 * Two callback outcomes; success is zero, so an unset value means success.
 */
namespace LANVAREX
{
	public enum NetworkCallBackType
    {
        CALLBACK_SUCCESS_ACTION,
        CALLBACK_FAIL_ACTION
    };    
}
