/*
 * Console output abstraction that NapisyClassMaker calls for progress messages and help.
 */
using System;

namespace NapisyClassMaker
{
    public interface IConsoleHelper
    {
        void WriteLine(String text);

        void PrintUsage();

    }
}
