/*
 * On each click it consumes, it initializes and shows the machine scheme popup and plays the click
 * sound.
 */
using UnityEngine;

public class ButtonMachineScheme : Button
{
    public override void Update()
    {
        base.Update();

        if (clicked())
        {
            World.instance.machineSchemePopup.Init();
            World.instance.machineSchemePopup.Show();
            SoundController.instance.PlaySound(Sounds.ButtonClick);
        }
    }
}
