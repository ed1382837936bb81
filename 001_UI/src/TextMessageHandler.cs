/*
 * Receives TextMessage replies and ignores their content.
 */
using Protocol;

public class TextMessageHandler : GUIMessageHandler<TextMessage>
{


    public override void Handle(TextMessage message)
    {
    }
}
