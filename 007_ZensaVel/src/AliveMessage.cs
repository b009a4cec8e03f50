/*
 * The ZensaVel.AliveMessage namespace, which TelrovexSettingsDictionary.cs imports; it holds no
 * types.
 */
namespace ZensaVel.AliveMessage
{
}
