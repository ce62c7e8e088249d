/*
 * Declares an empty public class with no members, state or behavior.
 */
namespace libGraphicBoardCtrl
{
    public class DocTypeHelper
    {
    }
}
