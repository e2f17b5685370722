/*
 * Logging sink passed into ICryptCore methods; records a decryption's time and target path.
 */
using System;

namespace SOLRATIA.dakota 
{
    public interface ICryptProtokollierung
    {
        void ProtokolliereEntschluesseln(DateTime zeitPunkt, string zielPfad);
        string CryptLogFileName();

        bool SchreibeInProcFiles { set;  }

    }
}
