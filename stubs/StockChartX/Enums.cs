// Stand-in for the StockChartX ActiveX control (Modulus FE): the enums of its interop assembly STOCKCHARTXLib.
namespace STOCKCHARTXLib
{
    public enum DrawingType
    {
        stLine = 0, stArrow = 1, stRectangle = 2, stText = 3, stEllipse = 4, stErrorChannel = 5, stFibonacciArcs = 6,
        stFibonacciFan = 7, stFibonacciRetracements = 8, stFibonacciTimeZones = 9, stFreehand = 10, stPolyline = 11,
        stQuadrantLines = 12, stRaffRegression = 13, stSpeedLines = 14, stTironeLevels = 15, stStaticText = 16,
        stBuySymbol = 17, stSellSymbol = 18, stExitSymbol = 19, stSymbol = 20, stSeries = 24
    }

    // Same numbers as the DrawingType of the drawn object.
    public enum StudyType
    {
        lsRectangle = 2, lsEllipse = 4, lsErrorChannel = 5, lsFibonacciArcs = 6, lsFibonacciFan = 7, lsFibonacciRetracements = 8,
        lsFibonacciTimeZones = 9, lsFreehand = 10, lsPolyline = 11, lsQuadrantLines = 12, lsRaffRegression = 13, lsSpeedLines = 14,
        lsTironeLevels = 15
    }

    public enum SymbolType { soBuySymbolObject = 1, soSellSymbolObject = 2, soExitSymbolObject = 3, soSymbolObject = 4 }

    public enum ObjectType
    {
        otAll = 0, otBuySymbolObject = 1, otSellSymbolObject = 2, otExitSymbolObject = 3, otSymbolObject = 4, otTextObject = 5,
        otTrendLineObject = 6, otLineStudyObject = 7
    }

    public enum PriceStyle
    {
        psStandard = 0, psCandleVolume = 1, psEquiVolume = 2, psEquiVolumeShadow = 3, psHeikinAshi = 4, psKagi = 5,
        psPointAndFigure = 6, psRenko = 7, psThreeLineBreak = 8
    }

    public enum ScaleType { stLinearScale = 0, stSemiLogScale = 1 }

    public enum SeriesType { stStockBarChart = 0, stCandleChart = 1, stLineChart = 2, stVolumeChart = 3 }

    // Order of EnumIndicators (the chart's indicator list); names are the members split at capitals.
    public enum Indicator
    {
        indSimpleMovingAverage = 0, indExponentialMovingAverage = 1, indTimeSeriesForecast = 2,
        indTriangularMovingAverage = 3, indVariableMovingAverage = 4, indWeightedMovingAverage = 5,
        indWellesWilderSmoothing = 6, indKaufmanAdaptiveMovingAverage = 7, indBollingerBands = 8,
        indMovingAverageEnvelope = 9, indHighLowBands = 10, indKeltnerChannel = 11, indPriceChannel = 12,
        indFractalChaosBands = 13, indParabolicSAR = 14, indLinearRegressionForecast = 15, indPolynomialRegression = 16,
        indTypicalPrice = 17, indWeightedClose = 18, indMedianPrice = 19, indRelativeStrengthIndex = 20, indMACD = 21,
        indStochasticOscillator = 22, indWilliamsPercentR = 23, indCommodityChannelIndex = 24, indMomentumOscillator = 25,
        indRateOfChange = 26, indOnBalanceVolume = 27, indAccumulationDistribution = 28, indAverageTrueRange = 29,
        indDirectionalMovementSystem = 30, indChaikinMoneyFlow = 31, indMoneyFlowIndex = 32, indAroon = 33,
        indVolumeOscillator = 34, indUltimateOscillator = 35, indPriceOscillator = 36, indHistoricalVolatility = 37
    }
}
