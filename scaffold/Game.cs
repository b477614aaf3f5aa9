using System;
public static class Config {
    public static class InterfaceType { public const int CapacityPanel = 0, SocialPanel = 1, ChickenPopup = 2; }
}
