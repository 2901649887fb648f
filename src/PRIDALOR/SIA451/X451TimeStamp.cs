/*
 * Holds one DateTime as an SIA 451 timestamp object.
 */
using System;

namespace PRIDALOR.SIA451
{
    public class X451TimeStamp
    {
        public DateTime DateTime;
    }
}
