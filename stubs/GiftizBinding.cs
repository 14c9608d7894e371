// Stand-in for the rewards service's binding. It contacts nothing: it only keeps the state of the
// rewards button, which starts NAKED, shows BADGE after a mission and goes back to NAKED on a click.
public static class GiftizBinding
{
    public enum GiftizButtonState { INVISIBLE, NAKED, BADGE, WARNING }

    public static GiftizButtonState giftizButtonState = GiftizButtonState.NAKED;

    public static void missionComplete()
    {
        giftizButtonState = GiftizButtonState.BADGE;
    }

    public static void buttonClicked()
    {
        giftizButtonState = GiftizButtonState.NAKED;
    }
}
