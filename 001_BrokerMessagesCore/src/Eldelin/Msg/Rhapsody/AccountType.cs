/*
 * Account types numbered 0–4, with Messaging_Unknown closing the list at 5.
 */
namespace Eldelin.Msg.Rhapsody
{
    public enum AccountType
    {
        Rhapsody25 = 0,
        RhapsodyRadio = 1,
        RhapsodyUnlimited = 2,
        RhapsodyPremierExtra = 3,
        RhapsodyToGo = 4,
        Messaging_Unknown = 5,
    }
}
