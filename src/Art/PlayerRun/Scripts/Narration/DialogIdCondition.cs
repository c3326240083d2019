/*
 * Contract for a check that accepts or rejects a dialog by its id.
 */
namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public interface IDialogIdCondition
    {
        bool IsValid(string dialogId);
    }
}
