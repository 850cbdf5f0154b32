/*
 * Enums naming which shell part a skin styles and its style variant.
 */
namespace Cylavel.HMI.Skin {
    public enum HmiComponentType { Shell, Menu, Screen, Box, SubBox }
    public enum HmiSkinStyle { Regular, Highlight }
}
