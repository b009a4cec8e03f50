using PipeCAD.Core;
using Xunit;

namespace PipeCAD.Tests
{
    /// <summary>
    /// Calculator's airflow arithmetic. Calculate() walks the WPF pipe-run trees and CadObjects, which
    /// can't load here, so the steps it runs for each piece are called as it calls them, after the air
    /// and pipe fields that CalcUsingHoleSizes fills first are given round values.
    /// </summary>
    [Collection("PipeCAD")]
    public class CalculatorTests
    {
        private readonly Calculator _calc = new Calculator(null);

        public CalculatorTests()
        {
            Env.Fresh();    // the default pipe is plastic: rugosity 1.5e-6 m
            Env.Set(_calc, "_airDensity", 1.2);
            Env.Set(_calc, "_airViscosity", 1.8e-5);
            Env.Set(_calc, "_pipeInnerDiameter", 0.02);
        }

        private double Run(string name, params object[] args)
        {
            return (double)Env.Call(_calc, name, args);
        }

        private static void Near(double expected, double actual)
        {
            Assert.Equal(expected, actual, System.Math.Abs(expected) * 1e-5);
        }

        [Fact]
        public void TenMetresOfPipeWithAnElbowToOneHole()
        {
            // Worked out by hand: air 1.2 kg/m3, 1.8e-5 Pa s, 20 mm bore, 3 m/s entering the pipe.
            // Re = 1.2*3*0.02/1.8e-5 = 4000
            // f = (-1.8*log10((1.5e-6/(3.7*0.02))^1.11 + 6.9/4000))^-2 = (-1.8*log10(1.73117e-3))^-2 = 0.0404683
            // friction over 10 m = 3^2/19.614 * f * 10/0.02 = 9.28456 m of air
            // 90 deg elbow = 0.0757214*3^1.355 = 0.335520; 45 deg elbow = 3^2/19.614*0.6 = 0.275314
            // T-piece, 3 m/s in and 1.5 m/s on: 0.050984*(3*9 - 3*1.5*3 + 2*1.5^2) = 0.917712
            // head at the hole from a 200 Pa fan: 200/(1.2*9.807) - 9.28456 - 0.335520 = 16.99466 - 9.62008 = 7.37459
            // hole speed = sqrt(2*9.807*7.37459/1.05) = 11.7370 m/s
            // speed the fan drives through it: sqrt(19.614/(1.06 + f*10/0.02) * (16.99466 - 9.62008)) = 2.60628 m/s
            Near(4000, Run("CalculateReynolds", 3.0));
            Near(0.0404683, Run("CalculateFriction", 4000.0));
            Near(9.28456, Run("CalculateFrictionLoses", 10.0, 3.0));
            Near(0.335520, Run("CalculateElbowLost", 3.0));
            Near(0.275314, Run("CalculateElbow45Lost", 3.0));
            Near(0.917712, Run("CalculateTpieceLost", 3.0, 1.5));
            double head = Run("CalculateHoleLost", 200.0, 3.0, 9.28456, 0.335520, 0.0);
            Near(7.37459, head);
            Near(11.7370, Run("CalculateHoleSpeed", head));
            Near(2.60628, Run("CalculateNewVZero", 9.62008, 200.0, 10.0, 3.0));

            // V-zero iteration: the endcap loss grew (7 -> 8), so 3 m/s steps down by 1; when it falls
            // again (7 -> 6) the direction turns, the step halves and the iteration count restarts.
            object[] args = { 3.0, 1.0, 0.0, true, 7.0, 8.0 };
            Env.Call(_calc, "IterateVZero", args);
            Assert.Equal(new object[] { 2.0, 1.0, true }, new[] { args[0], args[1], args[3] });
            Env.Set(_calc, "_iterations", 5);
            args[4] = 7.0;
            args[5] = 6.0;
            Env.Call(_calc, "IterateVZero", args);
            Assert.Equal(new object[] { 2.5, 0.5, false, 0 }, new[] { args[0], args[1], args[3], Env.Get(_calc, "_iterations") });

            // T-piece iteration from EquilibrateDeltaH's start (beta 10): branch 1 loses more, so v1 shrinks
            // by 1/beta = 10 %; then branch 2 does, the sign turns and beta doubles for the next, finer step.
            object[] t = { 2.0, 1.0, 10.0, true, 7 };
            Assert.Equal(0.1, (double)Env.Call(typeof(Calculator), "IterateTPiece", t));
            t[0] = 1.0;
            t[1] = 2.0;
            Assert.Equal(-0.1, (double)Env.Call(typeof(Calculator), "IterateTPiece", t));
            Assert.Equal(new object[] { 20.0, false, 0 }, new[] { t[2], t[3], t[4] });
            Assert.Equal(-0.05, (double)Env.Call(typeof(Calculator), "IterateTPiece", t));
        }

        [Fact]
        public void RunTheFanCannotDrive()
        {
            // The pipe's losses are more than the fan's head: no speed, rather than the root of a negative.
            Assert.Equal(0, Run("CalculateNewVZero", 20.0, 200.0, 10.0, 3.0));
            // A hole with a negative head still gets the floor speed of 0.01 m/s.
            Assert.Equal(0.01, Run("CalculateHoleSpeed", -5.0), 10);
            // Down the pipe from one hole to the next: friction is lost, height is gained.
            Assert.Equal(5.7, Run("CalculateHoleLost", 7.0, 1.5, 0.2), 10);
            // No run has a hole flow (nothing calculated, or the fan drives nothing): the mean is 0, not 0/0.
            var results = (ResultsObjectDatabase)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(ResultsObjectDatabase));
            results._meanHoleFlow = new double[4];
            Assert.Equal(0, results.GetTotalMeanHoleFlow());
        }
    }
}
