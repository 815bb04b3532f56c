// Stand-in for NGUI's UI2DSprite: a widget showing a Unity sprite (nothing is drawn).
public class UI2DSprite : UIWidget
{
}
