/*
 * Creates notification channels and sends notifications on them by channel name, optionally with
 * one button whose click runs an Action.
 */
using System;

namespace IXRITRA.XF.Funktionen.Interfaces
{
    public interface IBenachrichtigung
    {
        void KanalErstellen(string name, string Bezeichnung);
        void BenachrichtigungSenden(int Icon, string kanalName, string Title, string NotificationText);
        void BenachrichtigungSenden(int Icon, string kanalName, string Title, string NotificationText, string Button, Action ButtonClick);
    }
}
