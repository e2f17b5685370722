using System;
using System.Collections.Generic;

namespace SOLRATIA.dakota.Konfiguration
{

    /// <summary>
    /// Zugriff auf die Konfigurationsdatei.
    /// </summary>
    public interface IGetSetValue
    {

        /// <summary>
        /// Konfigurationsdateityp.
        /// </summary>
        KonfigurationsTyp KonfigurationsTyp { get; }

        /// <summary>
        /// Setzten eines neues Wertes..
        /// </summary>
        /// <param name="file"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        bool SetValue(String file, String section, String key, String value, out String err);

        /// <summary>
        /// Auslesen eines Wertes.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        string GetValue(String file, String section, String key, out String err);

        /// <summary>
        /// Erfragen der untegeordneten Kinder.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="parent">kann null sein.</param>
        /// <param name="err"></param>
        /// <returns></returns>
        List<String> GetAllChilddrenFromParent(String file, String parent, out String err);

    }
}
