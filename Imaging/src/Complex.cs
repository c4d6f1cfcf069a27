/*
 * Holds a mutable complex number and its arithmetic. The +, - and * operators forward to the left
 * operand's Add, Subtract and Multiply, and each of these builds a new Complex without changing
 * either operand. Abs and Angle give the polar magnitude and phase, and Conjugate flips the sign
 * of the imaginary part. The parameterless constructor leaves both parts at 0.
 */
using System;

namespace Imaging
{
    internal class Complex
    {
        private double real;
        private double imaginary;
        public double Real 
        { 
            get 
            { 
                return real;
            } 
            set 
            {
                real = value; 
            }
        }
        public double Imaginary
        {
            get
            {
                return imaginary;
            }
            set
            {
                imaginary = value;
            }
        }
        // Create a default complex number object
        public Complex()
        {
        }
        // Create a new complex number object with specific complex number
        public Complex(double dbreal, double dbimag)
        {
            real = dbreal;
            imaginary = dbimag;
        }

        // Create a complex number object which based on anothe complex one
        public Complex(Complex other)
        {
            // Reads the other instance's private fields directly, which C# allows within the same
            // class. The two doubles are copied, so the objects share no state afterwards.
            real = other.real;
            imaginary = other.imaginary;
        }

        /// <summary>
        /// The operator calls an instance method on the left operand, so a null left operand throws
        /// NullReferenceException.
        /// </summary>
        public static Complex operator +(Complex comp1, Complex comp2)
        {
            return comp1.Add(comp2);
        }
        public static Complex operator -(Complex comp1, Complex comp2)
        {
            return comp1.Subtract(comp2);
        }
        public static Complex operator *(Complex comp1, Complex comp2)
        {
            return comp1.Multiply(comp2);
        }
        public Complex Add(Complex comp)
        {
            double r = real + comp.real;
            double i = imaginary + comp.imaginary;
            return new Complex(r, i);
        }
        public Complex Subtract(Complex comp)
        {
            double r = real - comp.real;
            double i = imaginary - comp.imaginary;
            return new Complex(r, i);
        }
        public Complex Multiply(Complex comp)
        {
            // (a+bi)(c+di) = (ac−bd) + (bc+ad)i. For example, (1+2i)(3+4i) = (3−8) + (6+4)i =
            // −5+10i.
            double r = real * comp.real - imaginary * comp.imaginary;
            double i = imaginary * comp.real + real * comp.imaginary;
            return new Complex(r, i);
        }
    

        /// <summary>
        /// If one part is zero, the other part's magnitude is returned directly. This also makes
        /// 0+0i return 0 without dividing by zero below.
        /// </summary>
        public double Abs()
        {
            double ar = Math.Abs(real);
            double ai = Math.Abs(imaginary);
            if (real == 0)
            {
                return ai;
            }
            if (imaginary == 0)
            {
                return ar;
            }
            // The larger magnitude is factored out, so the squared ratio never exceeds 1 and no
            // large part is squared directly. For 3+4i: 4·√(1+0.5625) = 4·1.25 = 5.
            if (ar > ai)
            {
                return (ar * Math.Sqrt(1 + (ai / ar) * (ai / ar)));
            }
            else
            {
                return (ai * Math.Sqrt(1 + (ar / ai) * (ar / ai)));
            }
        }
        /// <summary>
        /// The result lies in (−π, π], and 0+0i gives 0. A negative real part with a zero imaginary
        /// part, such as −1, gives π.
        /// </summary>
        public double Angle()
        {
            if (real == 0 && imaginary == 0)
            {
                return 0;
            }

            if (real == 0)
            {
                if (imaginary > 0)
                    return Math.PI / 2;
                else
                    return (0 - Math.PI) / 2;
            }
            else if (real > 0)
            {
                // For a negative real part the branches below shift Math.Atan's (-pi/2, pi/2)
                // result by pi.
                return Math.Atan2(imaginary, real);
            }
            else if (imaginary >= 0)
            {
                // For −1+1i, Atan(−1) = −π/4, and adding π gives 3π/4. For −1−1i, the next branch
                // gives π/4 − π = −3π/4.
                return (Math.Atan(imaginary / real) + Math.PI);
            }
            else
            {
                return (Math.Atan(imaginary / real) - Math.PI);
            }
        }
        public Complex Conjugate()
        {
            // For example, 3+4i becomes 3−4i.
            return new Complex(real, 0 - imaginary);
        }
    }
}
