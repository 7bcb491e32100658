/*
 * Pairs a message text with the parser mode it belongs to; the constructor sets both, and both
 * stay writable.
 */
using System;
using DraveRix.Models;
using DraveRix.Services;

namespace DraveRix.Models
{
    public class MessageArgs
    {
        public ParserMode Mode { get; set; }
        public String Message { get; set; }

        public MessageArgs(ParserMode mode, String msg)
        {
            Mode = mode;
            Message = msg;
        }
    }
}
