/*
 * Applies a finite impulse response filter to a sample array by convolving it with a list of
 * coefficients, treating samples before the start of the data as zero. CalcFIR uses the
 * coefficients stored through setFilterFIR, so they must be set before it is called, while FIR
 * takes its coefficients as an argument.
 */
using System.Collections.Generic;

/**
 * FIR数据计算工具
 */
namespace 上位机控制程序1.FileTools
{
    class FIRDataTool
    {
        public List<double> filterParameters { set; get; }
        //设置滤波参数
        public void setFilterFIR(List<double> parameters)
        {
            filterParameters = parameters;
        }
        // 进行fir滤波处理 dataSerial源数据数组
        public double[] CalcFIR(double[] dataSerial)
        {
            int dataLen = dataSerial.Length;
            int parametersLen = filterParameters.Count;
            double[] resultData=new double[dataLen];
            for (int i = 0; i < dataLen; i++)
            {
                double tempValue = 0;
                // The first parametersLen outputs have fewer than parametersLen earlier samples,
                // so only the taps j ≤ i are summed, which keeps the index i - j from going
                // negative.
                if (i < parametersLen)
                {
                    for (int j = 0; j <= i; j++)
                    {
                        tempValue += filterParameters[j] * dataSerial[i - j];    
                    }
                    
                }
                else
                {
                    for (int j = 0; j < parametersLen; j++)
                    {
                        tempValue += filterParameters[j] * dataSerial[i -j];
                    }
                }
                resultData[i] = tempValue;
            }
            return resultData;
        }

        //fir 滤波器  参数 b 为滤波参数数组  x为源数据
        private static double[] FIR(double[] b, double[] x)
        {
            int m = b.Length;      //滤波器阶数
            int length = x.Length; //要滤波的数据的长度
            double[] y = new double[length];  //滤波后输出的数据
            for (int n = 0; n < length; n++)    // n表示当前数据
            {
                double s = 0;              //临时变量每次清零
                // Walks the taps from last to first and adds nothing for taps that reach before
                // the data, so it gives the same sums as CalcFIR.
                for (int i = m - 1; i >= 0; i--)
                {
                    if (n - i < 0)             //因为n<m-1时参数数组与前n数据相乘会有下标为负数的情况,故跳过
                    {
                        s += 0;
                    }
                    else
                    {
                        s += b[i] * x[n - i];
                    }
                }
                y[n] = s;
            }
            return y;
        }
    }
}
