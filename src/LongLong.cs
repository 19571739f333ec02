/*
 * Holds a decimal number as an int array of single digits, most significant first, with +, -,
 * float * and comparison operators plus a short K/M/B/T/P/E/Z/Y text form. Arithmetic results are
 * always 28-digit arrays, while inputs of any length are read right-aligned, so shorter arrays act
 * as if padded with leading zeros.
 */
using UnityEngine;

public class LongLong 
{
    private int[] _value = new int[28];
    public LongLong(int[] p_value)
    {
        // Keeps the caller's array itself, and the int[] conversion hands that same array back, so
        // changing either one changes the value.
        _value = p_value;
    }

    //隐式转换
    public static implicit operator LongLong(int[] p_value)
    {
        return new LongLong(p_value);
    }

    public static implicit operator int[](LongLong p_value)
    {
        return p_value._value;
    }


    // 加法运算
    public static LongLong operator +(LongLong a, LongLong b)
    {
        return new LongLong(Jia(a._value, b._value));
    }

    // 减法运算
    public static LongLong operator -(LongLong a, LongLong b)
    {
        return new LongLong(Jian(a._value, b._value));
    }

    //乘法运算
    public static LongLong operator *(LongLong a, float b)
    {
        return new LongLong(Cheng(a._value, b));
    }

    //重写 <
    public static bool operator <(LongLong a, LongLong b)
    {
        return DaYu(a._value, b._value) < 0;
    }

    //重写 >
    public static bool operator >(LongLong a, LongLong b)
    {
        return DaYu(a._value, b._value) > 0;
    }

    public override string ToString()
    {
        string s_result = string.Empty;
        string s_unit = string.Empty;
        int _count = 1;
        int _s = 0;
        int _o = _value.Length - 1;

        for (int i = 0; i < _value.Length; i++)
        {
            if (_value[i] != 0)
            {
                _o = i;
                // _count is the number of significant digits and _o is the index of the first
                // non-zero digit. An all-zero array keeps its last digit, so it shows 0.
                _count = _value.Length - i;
                break;
            }
        }

        if (_count >= 25)
        {
            // Y级
            _s = 25;
            s_unit = "Y";
        }
        else if (_count >= 22)
        {
            // Z级
            _s = 22;
            s_unit = "Z";
        }
        else if (_count >= 19)
        {
            // E级
            _s = 19;
            s_unit = "E";
        }
        else if (_count >= 16)
        {
            // P级
            _s = 16;
            s_unit = "P";
        }
        else if (_count >= 13)
        {
            // T级
            _s = 13;
            s_unit = "T";
        }
        else if(_count >= 10)
        {
            // G级
            _s = 10;
            s_unit = "B";
        }
        else if(_count >= 7)
        {
            // M级
            _s = 7;
            s_unit = "M";
        }
        else if (_count >= 4)
        {
            // K级
            _s = 4;
            s_unit = "K";
        }

        // Writes _count - _s leading digits, then one more digit and a tenth after the point.
        // Example: 12345678 has 8 digits and _s = 7, so "1" is written here, "2" is added below,
        // then ".3", giving "12.3M"; under four digits _s is 0 and all digits are written with no
        // unit.
        for (int i = 0; i < _count - _s; i++)
        {
            s_result += _value[i+ _o];
        }

        if(_s>0)
        {
            s_result += _value[_o+(_count - _s)];
            s_result = s_result + "." + _value[_o + (_count - _s) + 1];
        }



        s_result += s_unit;

        return s_result;
    }

    //相加方法
    private static int[] Jia(int[] p_a, int[] p_b)
    {
        int[] _c = new int[28];
        int a = 0;
        int b = 0;
        int c = 0;
        int jin = 0;
        int s = 0;
        // Adds digit by digit from the right, carrying tens, and fills result slots 27 down to 1.
        // Example: [1,9] + [2]: 9+2 = 11 writes 1 and carries 1, then 1+0+1 writes 2, giving 21.
        for (int i = 1; i < _c.Length; i++)
        {
            if (i <= p_a.Length)
            {
                a = p_a[p_a.Length - i];
            }

            if (i <= p_b.Length)
            {
                b = p_b[p_b.Length - i];
            }

            c = a + b + jin;
            s = c % 10;
            jin = c / 10;
            _c[_c.Length - i] = s;
            // Reset so an input shorter than the current position contributes 0 on the next pass.
            a = 0;
            b = 0;
        }

        return _c;
    }

    //相减方法
    private static int[] Jian(int[] p_a, int[] p_b)
    {
        int[] _c = new int[28];
        int a = 0;
        int b = 0;
        int c = 0;
        int jie = 0;
        int s = 0;

        for (int i = 1; i < _c.Length; i++)
        {
            if (i <= p_a.Length)
            {
                a = p_a[p_a.Length - i];
            }

            if (i <= p_b.Length)
            {
                b = p_b[p_b.Length - i];
            }

            // Borrows one from the next digit when the current one is too small. Example: [2,1] -
            // [5]: 1 < 5 so 11-5 = 6 with a borrow, then 2-1 = 1, giving 16.
            a = a - jie;
            if (a < b)
            {
                a = a + 10;
                jie = 1;
            }
            else
            {
                jie = 0;
            }

            c = a - b;
            _c[_c.Length - i] = c;
            a = 0;
            b = 0;
        }

        return _c;
    }

    //相乘积方法
    private static int[] Cheng(int[] p_a, float p_b)
    {
        int[] _c = new int[28];
        Debug.Log("X:" + string.Concat(p_a));
        int a = 0;
        int b = 0;
        float c = 0;
        int jin = 0;
        int s = 0;
        for (int i = 1; i < _c.Length; i++)
        {
            if (i <= p_a.Length)
            {
                a = p_a[p_a.Length - i];
            }

            // A whole multiplier above 1 scales each digit and carries into the next. Any other
            // multiplier keeps the fraction of each digit and adds it as tenths to the digit on its
            // right, whose overflow then carries into this one.
            if (p_b > 1 && p_b % 1 == 0)
            {
                // Example: [1,5] * 3: 5*3 = 15 writes 5 and carries 1, then 1*3+1 = 4, giving 45.
                b = (int)(a * p_b) + jin;
                s = b % 10;
                jin = b / 10;
                _c[_c.Length - i] = s;
            }
            else
            {
                c = a * p_b;
                _c[_c.Length - i] = (int)(c / 1);

                // The rightmost digit has no right-hand neighbour, so its fraction is lost: [2,5]
                // * 0.5 turns 5 into 2, then 2 into 1 with no tenths, and ends as 12.
                if (i > 1)
                {
                    _c[_c.Length - i + 1] += (int)((c % 1) * 10);
                    jin = _c[_c.Length - i + 1] / 10;
                    _c[_c.Length - i + 1] = _c[_c.Length - i + 1] % 10;
                    _c[_c.Length - i] += jin;
                }
            }

            a = 0;
        }

        return _c;
    }

    /// <summary>
    /// 判断 数组a 是否大于 数组b
    /// </summary>
    /// <returns> 1 表示a>b   -1 表示a<b   0 表示a==b </returns>
    /// <param name="p_a">P a.</param>
    /// <param name="p_b">P b.</param>
    private static int DaYu(int[] p_a,int[] p_b)
    {
        int _aBegin = 0, _bBegin = 0;
        int _aCount = 0, _bCount = 0;

        for (int i = 0; i < p_a.Length; i++)
        {
            if (p_a[i] != 0)
            {
                _aCount = p_a.Length - i;
                _aBegin = i;
                break;
            }
        }

        for (int i = 0; i < p_b.Length; i++)
        {
            if (p_b[i] != 0)
            {
                _bCount = p_b.Length - i;
                _bBegin = i;
                break;
            }
        }

        // Compares significant lengths first, so leading zeros and different array lengths do not
        // matter; equal lengths are compared digit by digit from each first non-zero digit. Two
        // all-zero arrays both have count 0 and compare equal.
        if (_aCount > _bCount)
        {
            return 1;
        }
        else if(_aCount < _bCount)
        {
            return -1;
        }
        else if (_aCount == _bCount)
        {
            // 循环比较数值
            for (int i = 0; i < 28; i++)
            {
                if (i < _aCount)
                {
                    // Example: [0,4,2] against [3,9] has two significant digits each, and 4 > 3
                    // returns 1.
                    if (p_a[i + _aBegin] > p_b[i + _bBegin])
                    {
                        return 1;
                    }
                    else if (p_a[i + _aBegin] < p_b[i + _bBegin])
                    {
                        return -1;
                    }
                }
                else
                {
                    // 相同
                    return 0;
                }
            }
        }

        return 0;
    }
}
