// Stand-in for the device's sharing service, as far as e-mail goes: a mail account is set up, and
// a sent e-mail is logged.
using UnityEngine;

public class EmailData
{
    public string Receivers;
    public string Subject;
}

public class SharingManager : MonoSingleton<SharingManager>
{
    public bool CanSendEmail()
    {
        return true;
    }

    public void SendEmail(EmailData email)
    {
        Debug.Log("[Sharing] e-mail to " + email.Receivers + ": " + email.Subject);
    }
}
