/*
 * Chooses an icon sprite for a level theme and puts it on this object's Image. When the sprite's
 * name changes, it also calls Pop on the ButtonPop of the grandparent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SportThemeIconScript : MonoBehaviour {
    public Sprite RandomIcon;
    public Sprite LockedIcon;
    public Sprite IceHockeyIcon;
    public Sprite FootballIcon;
    public Sprite AmericanFootballIcon;
    public Sprite GolfIcon;
    public Sprite BasketballIcon;
    public Sprite MotorsportsIcon;

    public void ChangeImage(Utils.LevelTheme theme, int randomTheme = 0) {
        Sprite spr = null;
        if (theme == Utils.LevelTheme.Random) {
            // Under the Random theme, negative codes -2 to -7 pick a specific sport icon; 0 and
            // any other value keep RandomIcon.
            switch (randomTheme) {
                case 0:
                    spr = RandomIcon;
                    break;
                case -2:
                    spr = FootballIcon;
                    break;
                case -3:
                    spr = IceHockeyIcon;
                    break;
                case -4:
                    spr = AmericanFootballIcon;
                    break;
                case -5:
                    spr = GolfIcon;
                    break;
                case -6:
                    spr = BasketballIcon;
                    break;
                case -7:
                    spr = MotorsportsIcon;
                    break;
                default:
                    spr = RandomIcon;
                    break;
            }
        } else if (theme == Utils.LevelTheme.Icehockey) {
            spr = IceHockeyIcon;
        } else if (theme == Utils.LevelTheme.Football) {
            spr = FootballIcon;
        } else if (theme == Utils.LevelTheme.AmericanFootball) {
            spr = AmericanFootballIcon;
        } else if (theme == Utils.LevelTheme.Golf) {
            spr = GolfIcon;
        } else if (theme == Utils.LevelTheme.Basketball || theme == Utils.LevelTheme.StreetBasketball) {
            spr = BasketballIcon;
        } else if (theme == Utils.LevelTheme.MotorSports) {
            spr = MotorsportsIcon;
        } else {
            spr = LockedIcon;
        }

        // Sprites are compared by name before the new one is assigned, so a different sprite with
        // the same name causes no pop. The Image must already hold a sprite, and the grandparent
        // must have a ButtonPop.
        if (GetComponent<Image>().sprite.name != spr.name) {
            transform.parent.parent.GetComponent<ButtonPop>().Pop();
        }
        GetComponent<Image>().sprite = spr;
    }
}
