/*
 * Fills two UI timer panels from one Timer: the real time left with its progress, and the time
 * that would be left after a speed-up. Both count the Timer's skipMinutes as time already passed.
 * Nothing here updates over time, so Init must be called again to refresh the panels.
 */
using System;
using UnityEngine;

public class SpeedUpTimer : MonoBehaviour
{
    public TimerCanvas timer, timerSpeedUp;
    public float speedUpTime = 15f;

    public void Init(Timer _timer, int doubleSkipTime)
    {
        var targetTime = _timer.targetTime;
        // Time left, with the skipped minutes treated as already passed.
        var timeCalc = targetTime - DateTime.Now.AddMinutes(_timer.skipMinutes);
        var hours = 0;

        int min = (int)(timeCalc.TotalSeconds / 60);
        // Ceiling rounds partial seconds up; a remainder above 59 becomes 60, which the next block
        // carries into the minutes.
        int secs = (int)System.Math.Ceiling(timeCalc.TotalSeconds % 60);

        if (secs == 60)
        {
            secs = 0;
            min += 1;
        }

        // hours counts whole 60-minute blocks taken out of min: 3725.4 seconds gives min 62 and
        // secs 6, then hours 1 and min 2, shown as "01:02:06"; when hours is 0 the first field is
        // dropped, as in "02:06".
        while (min >= 60)
        {
            min -= 60;
            hours++;
        }

        string prefix = hours <= 9 ? "0" : "";
        string hoursText = prefix + hours.ToString("0")+":";
        timer.timeLeft.text = (hours > 0? hoursText:"") + (min <= 9 ? "0" : "") + min.ToString("0") + ":" + (secs < 10 ? "0" : "") + secs;

        var targetTimeSpan = _timer.targetTime - _timer.startTime;
        if (targetTimeSpan.TotalSeconds > 0)
        {
            var progress = (DateTime.Now.AddMinutes(_timer.skipMinutes) - _timer.startTime).TotalSeconds;
            progress = progress / targetTimeSpan.TotalSeconds;
            // The bar slides from x -158 at progress 0 to x 0 at progress 1.
            timer.maskedProgress.localPosition = new Vector3(-158 + (float)(158 * progress), 0, 0);
        }

        var fromSpeedUpTime = targetTime - DateTime.Now.AddMinutes(_timer.skipMinutes);


        DateTime speedUpToDate;
        // With 67 or more minutes left, the speed-up takes 30 percent of the remaining time,
        // otherwise 20 minutes: 100 minutes left gives a 30-minute skip and "01:10:00"; 30 minutes
        // left gives "10:00".
        if (fromSpeedUpTime.TotalMinutes >= 67)
        {
            speedUpToDate = DateTime.Now.Add(TimeSpan.FromMinutes(fromSpeedUpTime.TotalMinutes * 0.3f));
        }
        else
        {
            speedUpToDate = DateTime.Now.Add(TimeSpan.FromMinutes(20f));
        }
        var timeCalc_1 = (targetTime - speedUpToDate.AddMinutes(_timer.skipMinutes));
        var speedUpTimeText = "00:00";
        if (timeCalc_1.TotalSeconds > 0)
        {
            // When the "Hatch" store item is owned, the speed-up panel shows "00:00" and a full
            // bar instead of a remaining time.
            if (!Common.IsPurchasedIapId(StoreTemplate.Tem("Hatch").IapId))
            {
                var mins_1 = 0;
                int min_1 = (int)(timeCalc_1.TotalSeconds / 60);
                int secs_1 = (int)System.Math.Ceiling(timeCalc_1.TotalSeconds % 60);

                if (secs_1 == 60)
                {
                    secs_1 = 0;
                    min_1 += 1;
                }

                while (min_1 >= 60)
                {
                    min_1 -= 60;
                    mins_1++;
                }

                string prefix_1 = mins_1 <= 9 ? "0" : "";
                string ss_1 = prefix_1 + mins_1.ToString("0") + ":";
                speedUpTimeText = (mins_1 > 0 ? ss_1 : "") + (min_1 <= 9 ? "0" : "") + min_1.ToString("0") + ":" + (secs_1 < 10 ? "0" : "") + secs_1;
                timerSpeedUp.timeLeft.text = speedUpTimeText;

                var speedUpTargetTimeSpan = fromSpeedUpTime.TotalSeconds;
                // The preview bar moves ahead by ceil(seconds left / 120) extra minutes when
                // doubleSkipTime is positive and at least 2400 seconds remain, otherwise by 20
                // minutes; 3600 seconds left adds 30 minutes.
                var progress_1 = (DateTime.Now.AddMinutes((_timer.skipMinutes + (doubleSkipTime > 0 && speedUpTargetTimeSpan >= 2400 ?
                    (int)Math.Ceiling(speedUpTargetTimeSpan / 120f) : 20))) - _timer.startTime).TotalSeconds;
                progress_1 = progress_1 / targetTimeSpan.TotalSeconds;
                timerSpeedUp.maskedProgress.localPosition = new Vector3(-158 + (float)(158 * progress_1), 0, 0);
            }
            else
            {
                timerSpeedUp.timeLeft.text = speedUpTimeText;
                timerSpeedUp.maskedProgress.localPosition = new Vector3(0, 0, 0);
            }
        }
        else
        {
            timerSpeedUp.timeLeft.text = speedUpTimeText;
            timerSpeedUp.maskedProgress.localPosition = new Vector3(0, 0, 0);
        }

    }

}
