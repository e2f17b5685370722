/*
 * Names two request scenarios, acknowledgement or response; zero None marks unset.
 */
namespace Solratia.Common.Enumeration
{
    public enum eExtraScenario
    {
        None = 0,
        RequestWithAcknowledgement = 1,
        RequestWithResponse = 2
    }
}//--- Ns
