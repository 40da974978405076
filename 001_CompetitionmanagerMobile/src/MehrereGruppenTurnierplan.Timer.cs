/*
 * Handles the countdown for the schedule page, using LastTime (the set duration), RunningTime,
 * SafeRunning and stoptimer, which other parts of the page class share. Each one-second tick
 * lowers RunningTime and raises UpdateTimer. MehrereGruppenTurnierplan_UpdateTimer shows the time
 * and stops the countdown at zero. timerLauf numbers each start so that ticks left over from an
 * earlier start end themselves.
 */
using Acr.UserDialogs;
using CompetitionmanagerMobile.Resources;
using System;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    // The schedule page's countdown timer: the pickers set it (items 59..00), play counts down once a second, pause holds it,
    // reset stops it and restores the set time; at zero the timeout sound plays until reset.
    public partial class MehrereGruppenTurnierplan
    {
        /// <summary>
        /// Pausing and restarting within one second would otherwise leave two timers running. The
        /// old timer's captured number no longer matches, so it stops instead of counting down
        /// twice.
        /// </summary>
        private int timerLauf;

        private void TBITimer_Clicked(object sender, EventArgs e)
        {
            GridTimer.IsVisible = !GridTimer.IsVisible;
        }

        private void PickerMinutes_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = (sender as Picker).SelectedIndex;
            // Index -1 means nothing is selected. While running, ZeitZeigen sets SelectedIndex
            // every second and so fires this handler; the SafeRunning check keeps that display
            // update from overwriting LastTime.
            if (!SafeRunning && index >= 0)
            {
                // Items run from 59 down to 00, so index i means 59 - i minutes: index 0 is 59 and
                // index 59 is 0. The seconds are kept.
                LastTime = new TimeSpan(0, 59 - index, LastTime.Seconds);
                RunningTime = LastTime;
            }
        }

        private void PickerSeconds_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = (sender as Picker).SelectedIndex;
            if (!SafeRunning && index >= 0)
            {
                LastTime = new TimeSpan(0, LastTime.Minutes, 59 - index);
                RunningTime = LastTime;
            }
        }

        private void imgPlay_PointerPressed(object sender, EventArgs e)
        {
            SafeRunning = true;
            stoptimer = false;
            TimerKnöpfe(false, true);
            int lauf = ++timerLauf;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (stoptimer || lauf != timerLauf)
                {
                    return false;
                }
                RunningTime = RunningTime.Subtract(TimeSpan.FromSeconds(1));
                UpdateTimer?.Invoke(this, EventArgs.Empty);
                // stoptimer may have been set during UpdateTimer when zero was reached, and
                // returning false then ends Device.StartTimer's repetition.
                return !stoptimer;
            });
        }

        private void imgPause_PointerPressed(object sender, EventArgs e)
        {
            stoptimer = true;
            TimerKnöpfe(true, false);
        }

        private void imgReset_PointerPressed(object sender, EventArgs e)
        {
            stoptimer = true;
            SafeRunning = false;
            // Reset is what ends the timeout sound started at zero.
            METimeout.Stop();
            RunningTime = LastTime;
            ZeitZeigen(LastTime);
            TimerKnöpfe(true, false);
        }

        private async void MehrereGruppenTurnierplan_UpdateTimer(object sender, EventArgs e)
        {
            ZeitZeigen(RunningTime);
            // At zero both play and pause are hidden, so only reset can continue.
            if (RunningTime <= TimeSpan.Zero)
            {
                stoptimer = true;
                TimerKnöpfe(false, false);
                METimeout.Play();
                await UserDialogs.Instance.AlertAsync(AppResources.TimeoutInfo);
            }
        }

        private void ZeitZeigen(TimeSpan zeit)
        {
            // Inverse of the picker mapping: 5 minutes selects index 54.
            PickerMinutes.SelectedIndex = 59 - zeit.Minutes;
            PickerSeconds.SelectedIndex = 59 - zeit.Seconds;
        }

        /// <summary>
        /// Play and pause as the countdown stands; the overlay keeps the pickers from being changed while a countdown is under way.
        /// </summary>
        private void TimerKnöpfe(bool play, bool pause)
        {
            PlayVisibility = play;
            PauseVisibility = pause;
            imgPlay.IsVisible = PlayVisibility;
            imgPause.IsVisible = PauseVisibility;
            btReset.IsVisible = ResetVisibility;
            recTimer.IsVisible = SafeRunning;
        }
    }
}
