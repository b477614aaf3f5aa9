/// <summary>
/// Holds string constants: most are keys sharing a txt__ prefix, and the price and amount TAG_
/// constants are bracketed tokens. CHAT_MSG_LIST lists the eight chat message keys in order, so
/// index 0 to 7 picks a message. It can name constants declared below it because const values are
/// fixed at compile time, not initialized in textual order.
/// </summary>
public class TextKey 
{
    public static readonly string[] CHAT_MSG_LIST = {
                                                        CHAT_MESSAGE_0,
                                                        CHAT_MESSAGE_1,
                                                        CHAT_MESSAGE_2,
                                                        CHAT_MESSAGE_3,
                                                        CHAT_MESSAGE_4,
                                                        CHAT_MESSAGE_5,
                                                        CHAT_MESSAGE_6,
                                                        CHAT_MESSAGE_7
                                                    };

    public const string LEVEL_CHICKEN = "txt__Stats_Level";
    public const string TXT_CREDITS = "txt__CreditsDescript";
    public const string TAG_VERSION_REPLACE = "0.83";
    public const string CONFIRM_RELOOK_CHICKEN = "txt__ConfirmRelook";
    public const string CONFIRM_APPEARENCE_CHICKEN = "txt__ConfimEvolution";
    public const string CONFIRM_APPEARENCE_EGG = "txt__ConfirmEvoEgg";
    public const string CHOOSE_EGG_NAME = "txt__ChooseName";
    public const string TAG_PRICE_REPLACE = "[price]";
    public const string TAG_PRICE2_REPLACE = "{price}";
    public const string TAG_AMOUNT_REPLACE = "{amount}";
    public const string TAG_AMOUNT2_REPLACE = "{amount2}";
    public const string TEXT_DEFAULT_PSEUDO = "txt__login_field";
    public const string TEXT_DEFAULT_PASSWORD = "txt__password_field";
    public const string TEXT_DEFAULT_EMAIL = "txt__email_field";
    public const string TEXT_BTN_CHOOSE = "txt__pick";
    public const string TEXT_BTN_CREATE = "txt__create";
    public const string ENTER_NAME = "txt__EnterName";
    public const string TEXT_BTN_BUY_SLOT = "txt__BuyEggSlot";
    public const string TITLE_ECLOSION_PHONE = "txt__TitleEclosionPhone";
    public const string TEXT_ECLOSION_PHONE = "txt__TextEclosionPhone";
    public const string TITLE_ECLOSION_WEB = "txt__TitleEclosionWeb";
    public const string TEXT_ECLOSION_WEB = "txt__TextEclosionWeb";
    public const string FINAL = "txt__finale";
    public const string DEMI_FINAL = "txt__finale1_2";
    public const string QUART_FINAL = "txt__finale1_4";
    public const string HUIT_FINAL = "txt__finale1_8";
    public const string TRAINING_TITLE = "txt__Trainning";
    public const string NO_ENOUGH_MONEY = "txt__NotEnoughMoney";
    public const string TITLE_NO_MONEY = "txt__NotEnoughMoneyTitle";
    public const string MUST_GROW_CHICKEN = "txt__MustGrow";
    public const string LOCKED = "txt__LOCKED";
    public const string LOCKED_DESCRIPTION = "txt__LockDescription";
    public const string TXT_CONFIRM_BUY_TITLE = "txt__Buy";
    public const string TXT_SLOT_DESCRIPTION = "txt__PackDescriptionSlot";
    public const string TXT_CHINESE_DESCRIPTION = "txt__PackDescriptionChinese";
    public const string PACK_NAME_CHINESE = "txt__PackNameChinese";
    public const string PACK_NAME_STARTER = "txt__PackNameStarter";
    public const string PACK_NAME_FACTOR = "txt__PackNameFactor";
    public const string PACK_NAME_IMMORTAL = "txt__immortel";
    public const string TXT_BTN_INVIT = "txt__FriendsInvitation";
    public const string TXT_BTN_CHALLENGE = "txt__Affront";
    public const string COMING_SOON = "txt__ComingSoon";
    public const string CHAT_MESSAGE_FROM = "txt__ChatMessageFrom";
    public const string CHAT_MESSAGE_TITLE = "txt__ChatMessageTitle";
    public const string CHAT_MESSAGE_0 = "txt__Chat_Text_0";
    public const string CHAT_MESSAGE_1 = "txt__Chat_Text_1";
    public const string CHAT_MESSAGE_2 = "txt__Chat_Text_2";
    public const string CHAT_MESSAGE_3 = "txt__Chat_Text_3";
    public const string CHAT_MESSAGE_4 = "txt__Chat_Text_4";
    public const string CHAT_MESSAGE_5 = "txt__Chat_Text_5";
    public const string CHAT_MESSAGE_6 = "txt__Chat_Text_6";
    public const string CHAT_MESSAGE_7 = "txt__Chat_Text_7";
    public const string CONFIRM_WANT_POTION = "txt__confirm_want_potion";
    public const string TITLE_NO_POTION = "txt__title_no_potion";
    public const string TITLE_CUSTO = "txt__Info_custo";
    public const string TITLE_EQUIPEMENT = "txt__Info_equipement";
    public const string TITLE_TRAINNING = "txt__RETURN_FIRST_FIGHT5Title";
    public const string TITLE_CAPACITY = "txt__Info_achat_capacities";
    public const string TITLE_ARENE = "txt__ARENA15Description";
    public const string TITLE_FREEMONEY = "txt__Info_labo";
    public const string TITLE_GIFT = "txt__DailyBonusChoice";
    public const string FACEBOOK_DEATH_VICTORY = "txt__FacebookDeathVictory";
    public const string FACEBOOK_EVOLVE_TITLE = "txt__Evoluer";
    public const string FACEBOOK_EVOLVE_TEXT = "txt__FacebookEvolveText";
    public const string TITLE_FRIEND_GIFT = "txt__FreeGifts";
    public const string TEXT_MISS = "txt__Miss";
    public const string FACEBOOK_LINK_ACCOUNT_TITLE = "txt__facebook_not_linked_title";
    public const string FACEBOOK_LINK_ACCOUNT = "txt__facebook_not_linked";
    public const string LEADERBOARD_NO_PLAYERINFO = "txt__leaderboard_no_player_info";
}
