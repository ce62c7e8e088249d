/*
 * Office tri-state values; msoTrue is -1, matching the COM VARIANT_BOOL true value.
 */
namespace Microsoft.Office.Core
{
    
    
    public enum MsoTriState : int
    {
        
        msoTrue = -1,
        
        msoFalse = 0,
        
        msoCTrue = 1,
        
        msoTriStateToggle = -3,
        
        msoTriStateMixed = -2,
    }
}
