/*
 * Ties two diagnostic switches to remote configuration bits. Init registers the "zalsabex.debug."
 * request prefix and keeps ThreadUtil.DebugMode and ByteBuffer.EnableDiagnosticTrace equal to the
 * "threadpool" and "bytebuffer" bits. Each value is applied immediately and again on every Changed
 * event. Failures are logged rather than thrown.
 */
using System;

using Base;
using Eldelin;

namespace Eldelin
{
    public static class DebugBits
    {
        public static void Init()
        {
            InitThreadPoolBits();
            InitByteBufferBits();
        }

        private static void InitByteBufferBits()
        {
            try
            {
                // Both methods add the same prefix; the set behind it ignores the duplicate.
                Bits.AddRequestPrefix("zalsabex.debug.");
                var b = Bits.Get("zalsabex.debug.bytebuffer");
                // An unset bit reads as false, so tracing is off by default and turns off again
                // when the bit is removed.
                Action fn = () => ByteBuffer.EnableDiagnosticTrace = b.GetBool(false);
                b.Changed += (a) =>
                    { 
                        try
                        {
                            fn();
                        }
                        catch (Exception ex)
                        {
                            // "(1)" marks failures inside the change handler, "(2)" failures
                            // during setup.
                            Log.WriteException("while updating bytebuffer bits (1)", ex);
                        }
                    };
                fn();
            }
            catch (Exception ex)
            {
                Log.WriteException("while updating bytebuffer bits (2)", ex);
            }
        }

        private static void InitThreadPoolBits()
        {
            try
            {
                Bits.AddRequestPrefix("zalsabex.debug.");
                var b = Bits.Get("zalsabex.debug.threadpool");
                Action fn = () => ThreadUtil.DebugMode = b.GetBool(false);
                b.Changed += (a) =>
                    { 
                        try
                        {
                            fn();
                        }
                        catch (Exception ex)
                        {
                            Log.WriteException("while updating threadpool bits (1)", ex);
                        }
                    };
                fn();
            }
            catch (Exception ex)
            {
                Log.WriteException("while updating threadpool bits (2)", ex);
            }
        }
    }
}
