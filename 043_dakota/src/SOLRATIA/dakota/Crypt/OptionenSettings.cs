/*
 * Option read from configuration key ALLOW_TEST_PKI; it is false when the key is not set.
 */
using Microsoft.Extensions.Configuration;

namespace SOLRATIA.dakota.Crypt
{
  public class OptionenSettings
  {
    [ConfigurationKeyName("ALLOW_TEST_PKI")]
    public bool AllowTestPki { get; set; } = false;
  }
}
