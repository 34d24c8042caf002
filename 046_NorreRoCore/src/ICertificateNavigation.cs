/*
 * Steps a certificate through its screens, with moves forward and back guarded by CanMoveNext and
 * CanMovePrevious. It also disables editing, saves the current screen or popup and its time spent,
 * and queues written certificate files. It also starts or resumes a certificate and resets the
 * test screens.
 */
using System;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core
{
    public interface ICertificateNavigation
    {
        string AssignmentId { get; set; }
        string AssignmentContactData { get; set; }

        bool CanMoveNext();
        bool CanMovePrevious();
        void MoveNext();
        void MovePrevious();

        void DisableEditing();
        void DisableEditingOf(params Type[] entityTypes);

        bool VerifySave();
        void SaveCurrentScreen(ScreenValues? screenValue);
        void SaveCurrentPopup(string popupName, TimeSpan timeSpentSpan);
        /// <summary>
        /// Enters the certificate file just written into the service document queue.
        /// </summary>
        void StoreCurrentScreenInQueue(string filePath, bool complete, bool cancelled);
        void ResumeCertificate();
        void StartCertificate();
        void ResetTestScreens();
        bool IsFinalScreenType(string screenName);
    }
}
