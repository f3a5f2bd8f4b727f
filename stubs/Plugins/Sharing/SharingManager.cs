// Stand-in for the device's sharing plug-in (e-mail composer and photo library). The photo library
// is a folder (PhotoLibrary under the game's data, one folder per album) and whether it is
// restricted is a setting; a mail account is set up, and a sent e-mail is logged. As on a device,
// each result comes on a later frame through m_SharingResult.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class SharingManager : MonoSingleton<SharingManager>
{
    public enum eSharingDescription
    {
        SAVED_TO_PHOTO_ALBUM,
        SENT,
        FAILED
    }

    public struct sSharingDelegate
    {
        public eSharingDescription description;
    }

    public bool m_IsLibraryRestricted;

    public event Action<sSharingDelegate> m_SharingResult;

    public static string LibraryFolder
    {
        get { return Path.Combine(Application.persistentDataPath, "PhotoLibrary"); }
    }

    public bool CanSendEmail()
    {
        return true;
    }

    public void SendEmail(EmailData email)
    {
        Debug.Log("[Sharing] e-mail to " + email.Receivers + ": " + email.Subject);
        Answer(eSharingDescription.SENT);
    }

    /// <summary>Writes the image as the album's next PNG file.</summary>
    public void SaveImageToLibrary(Texture2D image, string album)
    {
        string folder = Directory.CreateDirectory(Path.Combine(LibraryFolder, album)).FullName;
        File.WriteAllBytes(Path.Combine(folder, Directory.GetFiles(folder).Length + ".png"), image.EncodeToPNG());
        Answer(eSharingDescription.SAVED_TO_PHOTO_ALBUM);
    }

    /// <summary>Runs the answer on the next frame (the Facebook stand-in answers through it too).</summary>
    internal void Later(Action answer)
    {
        StartCoroutine(NextFrame(answer));
    }

    private void Answer(eSharingDescription description)
    {
        Later(() =>
        {
            if (m_SharingResult != null)
                m_SharingResult(new sSharingDelegate { description = description });
        });
    }

    private static IEnumerator NextFrame(Action answer)
    {
        yield return null;
        answer();
    }
}

/// <summary>An e-mail to compose: receivers, subject, body and an image attached.</summary>
public class EmailData
{
    public string Receivers;
    public string Subject;
    public string Body;
    public bool IsHtml;
    public Texture2D ImageAttachment;
}
