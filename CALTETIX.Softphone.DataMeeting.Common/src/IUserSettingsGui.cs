/*
 * Declares an OK-button click handler and a bool-returning settings validation for implementers.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Common
{
    public interface IUserSettingsGui
    {
        void buttonOk_Clicked(object sender, EventArgs e);

        bool ValidateSettings();
    }
}
