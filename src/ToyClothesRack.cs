/*
 * A toy that takes an animal's hat, flies it onto a snap point, shakes it harder and harder for
 * one second, then replaces it with a puff effect and a coin. EquipToy starts the sequence only
 * from the empty state and only when the animal has a hat material. Update then drives a small
 * state machine: hat animating in, then wiggle, then coin out, then empty again. The flight arc
 * uses jumpTime and startPos from the base toy, so both are reset at the start and at the end of
 * each run. The collision callbacks are overridden with empty bodies, so the base handlers do not
 * run for this toy.
 */
using UnityEngine;

public class ToyClothesRack : ToyBase {

    public MeshRenderer hat;
    const float wigleTime = 1f;
    float wigleTimer;
    bool hatActive;
    Vector3 endPos;
    public GameObject poofFx;

    enum LocalState {
        empty,
        hatAnimateIn,
        hatWiggle,
        coinAnimateOut
    }

    /// <summary>
    /// A new hat is accepted only while the state is empty; every other state makes EquipToy return
    /// early, so a second animal cannot interrupt a running sequence.
    /// </summary>
    LocalState localState = LocalState.empty;
    override public void EquipToy(AnimalBehaviour animal, bool selfEquipped = false) {
        if (localState != LocalState.empty) {
            return;
        }
        if (animal.hatMaterial == null) {
            return;
        }
        hat.sharedMaterial = animal.hatMaterial;
        hat.gameObject.SetActive(true);
        hatActive = true;
        wigleTimer = 0;
        jumpTime = 0;
        // The arc start is read before RemoveHat, so the flight begins where the hat was worn on
        // the animal.
        startPos = animal.hat.transform.position;
        endPos = toySnapPosition.position;
        animal.RemoveHat();
        localState = LocalState.hatAnimateIn;
        SoundController.instance.PlaySound(Sounds.HatTakeOff);
    }

    void HideHat()
    {
        GameObject fx = Instantiate(poofFx);
        fx.transform.SetPositionAndRotation(hat.gameObject.transform.position, hat.gameObject.transform.rotation);

        hat.sharedMaterial = null;
        hat.gameObject.SetActive(false);
        hatActive = false;
        wigleTimer = 0;
        jumpTime = 0;
        DropCoin();
    }

    void DropCoin()
    {
        // Coins spawn at the hat's position moved 3 units lower in z.
        CoinSpawner.instance.SpawnCoins(new Vector3(hat.gameObject.transform.position.x, hat.gameObject.transform.position.y, hat.gameObject.transform.position.z - 3), 0.4f, 1);
        // coinAnimateOut lasts a single Update: the next frame puts the rack back to empty.
        localState = LocalState.coinAnimateOut;
    }

    public bool AnimateObj(GameObject _animObject, Vector3 _startPos, Vector3 _endPos, float rotation = 0) {
        if (freezeRotation) {
            rotation = 0;
        }

        // At 1.5 per second, jumpTime reaches 1 after about 0.67 s. The drop sound fires when that
        // happens, and the caller switches state in the same frame, so the sound plays once.
        jumpTime += (Time.deltaTime * 1.5f);
        _animObject.transform.position = World.Parabola(startPos, _endPos, jumpHeight, jumpTime);
        _animObject.transform.eulerAngles = new Vector3(0, 0, Mathf.SmoothDampAngle(_animObject.transform.eulerAngles.z, rotation, ref smoothAngleVelocity, smoothTime));

        if (jumpTime >= 1.0f) {
            SoundController.instance.PlaySound(Sounds.AnimalDrop, 1, true, transform.position.x, 0);
        }

        return jumpTime >= 1.0f;
    }

    public float shakeSpeed = 1;
    public float shakeAmount = 1;

    override public void Update() {
        switch (localState) {
            case LocalState.hatAnimateIn:
                if (AnimateObj(hat.gameObject, startPos, endPos, toySnapPosition.eulerAngles.z)) {
                    hat.gameObject.transform.position = endPos;
                    localState = LocalState.hatWiggle;
                }
                break;
            case LocalState.hatWiggle:
                if (hatActive) {
                    wigleTimer += Time.deltaTime;
                    Vector3 pos = toySnapPosition.localPosition;
                    // The shake range is ±(0.1 + t) / 10, scaled again by t * shakeSpeed *
                    // shakeAmount. For example, at t = 0.5 with both factors at 1, the range is
                    // ±0.06 * 0.5 = ±0.03.
                    float minShake = ((0.1f + wigleTimer) / 10 * -1);
                    float maxShake = ((0.1f + wigleTimer) / 10);
                    pos.x = toySnapPosition.localPosition.x + Random.Range(minShake, maxShake) * wigleTimer * shakeSpeed * shakeAmount;
                    hat.gameObject.transform.localPosition = pos;

                    // wigleTime is 1 s. HideHat ends in DropCoin, which moves the state on to
                    // coinAnimateOut.
                    if (wigleTimer >= wigleTime) {
                        HideHat();
                        SoundController.instance.PlaySound(Sounds.AnimalEggAppear);
                    }
                }
                break;
            case LocalState.coinAnimateOut:
                localState = LocalState.empty;
                break;
        }
    }

    override public void OnCollisionEnter(Collision other) {

    }

    override public void OnCollisionStay(Collision collision) {

    }
}
