/*
 * Checks a 30-digit registration key whose first ten digits are free and whose digits 10 to 12 are
 * derived from them. A key that passes sets the static IsRegistered flag, and nothing in this
 * class clears it.
 */
using System;

namespace oP
{
	public class Reg
	{
        const int num_random_digits=10;
        const int num_generated_digits=20;
        public static bool IsRegistered;
        public static bool Verify(string key)
        {
            if (key.Length!=num_random_digits+num_generated_digits)
                return false;
            int[] digits=new int[num_random_digits+num_generated_digits];
            for (int i=0;i<num_random_digits+num_generated_digits;i++)
            {
                string temp= new string(key[i],1);
                digits[i]=int.Parse(temp);
            }

            // Digit 10 must be the last digit of seven times digit 0. For example, 3*7=21 gives 1.
            int temp_key=digits[0]*7;
            if (digits[num_random_digits]!=temp_key%num_random_digits)
               return false;

            // Digit 11 is digit 1 raised to itself, mod 10. For example, 2^2=4 gives 4.
            if (digits[11]!=(int)System.Math.Pow(digits[1],digits[1])%num_random_digits)
                return false;

            if (digits[12]!=GetRandomDigitsSum(digits)%num_random_digits)
                return false;

            IsRegistered=true;
            return true;
           
        }
        private static int GetRandomDigitsSum(int[] digits)
        {
            int sum=0;
            for (int i=0;i<num_random_digits;i++)
            {
                sum+=digits[i];
            }

            return sum;
        }

    }
}
