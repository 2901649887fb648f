/*
 * Builds strings of one repeated letter with a random length, using a Random instance kept per
 * thread.
 */
namespace PRIDALOR.LIB 
{
    using System;
    using System.Text;
    using System.Threading;
    //
    //

  public static class D5_Randomizer
  {
    #region ****************************** Fields **************************************
    /// <summary>
    /// Each thread gets its own Random, which Instance creates on first use, so threads never share
    /// an instance.
    /// </summary>
    [ThreadStatic]
    private static Random d_rand;

    /// <summary>
    /// Each new per-thread Random takes its seed from Interlocked.Increment on this counter, so
    /// threads created at the same moment still get distinct seeds.
    /// </summary>
    private static int seedCounter = new Random().Next();
    #endregion
    #region ********************************* Properties **********************************

    public static Random Instance =>
      // Modificatzions for Thread safety see also
      // http://stackoverflow.com/questions/2706500/how-do-i-generate-a-thread-safe-random-integer-in-c
      d_rand ?? (d_rand = new Random(System.Threading.Interlocked.Increment(ref seedCounter)));

    #endregion
    #region ********************** public and internal Methods ****************************

    public static string BuildRandomString(int iMinLen, int iMaxLen)
    {
      string sRet = BuildRandomString(iMinLen, iMaxLen, "A");
      return sRet;
    }

    public static string BuildRandomString(int iMinLen, int iMaxLen, string sLetter)
    {
      string sRet = "";

      // The upper bound of Next is exclusive, so the +1 makes iMaxLen reachable: (2, 4) yields 2,
      // 3 or 4 repeats of sLetter.
      int iRandomTextLength = Instance.Next(iMinLen, iMaxLen + 1);

      StringBuilder builder = new StringBuilder();
      for (int i = 0; i < iRandomTextLength; i++)
      {
        builder.Append(sLetter);
      }
      sRet = builder.ToString();
      return sRet;
    }


    #endregion
  }
}
