/*
 * On each click it consumes, it plays the click sound and starts matching on the assigned machine.
 */
using UnityEngine;

public class ButtonMachineStart : Button
{
    public Machine machine;
    public override void Update()
    {
        base.Update();

        if (clicked())
        {
            SoundController.instance.PlaySound(Sounds.ButtonClick);
            machine.BeginMatching();
        }
    }
}
