/*
 * Drives the attached Animator's bAttack flag from PlayerStateController's static OnStateChange
 * event, subscribing while enabled and unsubscribing when disabled. Run clears the flag, attack
 * sets it, and other states are only recorded.
 */
using UnityEngine;

public class PlayerStateListener : MonoBehaviour {

    private Animator playerAnimator;
    private PlayerStateController.PlayerStates currentState;

    private void Awake()
    {
        playerAnimator = GetComponent<Animator>();
    }

    private void Start() {

    }

    private void OnEnable() {
        PlayerStateController.OnStateChange += OnStateChange;
    }

    private void OnDisable() {
        PlayerStateController.OnStateChange -= OnStateChange;
    }

    private void LateUpdate() {

    }

    private void OnStateChange(PlayerStateController.PlayerStates playerState)
    {
        // Repeated notifications are ignored; currentState starts at the enum's default value, so
        // a first event carrying that value is skipped too.
        if (playerState == currentState)
            return;

        switch (playerState)
        {
            case PlayerStateController.PlayerStates.run:
                playerAnimator.SetBool("bAttack", false);
                break;
            case PlayerStateController.PlayerStates.attack:
                playerAnimator.SetBool("bAttack", true);
                break;
        }
        currentState = playerState;
    }
}
