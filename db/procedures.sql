-- Stored procedures of this part of the back office, as PostgreSQL functions (the SQL Server
-- stand-in calls a procedure as the function of that name, parameters by name).

-- The non-blank lines of a file the pages copied to SaveCSVsql, split on commas.
create or replace function csv_rows(filepath text) returns table(f text[]) language sql as $$
    select string_to_array(trim(both E'\r' from line), ',')
    from string_to_table(pg_read_file(filepath), E'\n') as line
    where trim(both E'\r ' from line) <> ''
$$;

-- NSE F&O orders file: OrderNumber,OrderDateTime,ClientCode,Symbol,ExpiryDate,StrikePrice,OptionType,BuySell,Quantity,Price
create or replace function Import_NSEFO_Orders(company_id text, segmentid text, modifyuser text, filepath text)
returns void language sql as $$
    insert into Trans_NSEFOOrders (NSEFOOrders_CompanyID, NSEFOOrders_SegmentID, NSEFOOrders_OrderNumber, NSEFOOrders_OrderDateTime,
        NSEFOOrders_ClientCode, NSEFOOrders_Symbol, NSEFOOrders_ExpiryDate, NSEFOOrders_StrikePrice, NSEFOOrders_OptionType,
        NSEFOOrders_BuySell, NSEFOOrders_Quantity, NSEFOOrders_Price, NSEFOOrders_CreateUser, NSEFOOrders_CreateDateTime)
    select company_id, segmentid::integer, trim(f[1]), trim(f[2])::timestamp, trim(f[3]), trim(f[4]), nullif(trim(f[5]), '')::date,
        nullif(trim(f[6]), '')::numeric, nullif(trim(f[7]), ''), upper(trim(f[8])), trim(f[9])::numeric, trim(f[10])::numeric,
        modifyuser::integer, localtimestamp
    from csv_rows(filepath)
$$;

-- CTT file: TradeDate,TradeNumber,OrderNumber,ClientCode,Symbol,BuySell,Quantity,Price.
-- ($5 is the company: its parameter name is also a column's.)
-- Module InsertCTT: the private trades of the company and segment on the file's dates give way to the file's trades.
create or replace function Import_CTT_ACE(module text, filepath text, modifyuser text, excsegmt text, exchangetrades_companyid text)
returns void language plpgsql as $$
#variable_conflict use_column
begin
    if module <> 'InsertCTT' then
        return;
    end if;
    delete from Trans_ExchangeTrades
    where ExchangeTrades_CompanyID = $5 and ExchangeTrades_SegmentID = excsegmt::integer
        and ExchangeTrades_Source = 'PRIVATE' and ExchangeTrades_TradeDate in (select trim(f[1])::date from csv_rows(filepath));
    insert into Trans_ExchangeTrades (ExchangeTrades_CompanyID, ExchangeTrades_SegmentID, ExchangeTrades_TradeDate,
        ExchangeTrades_TradeNumber, ExchangeTrades_OrderNumber, ExchangeTrades_ClientCode, ExchangeTrades_Symbol,
        ExchangeTrades_BuySell, ExchangeTrades_Quantity, ExchangeTrades_Price, ExchangeTrades_Source,
        ExchangeTrades_CreateUser, ExchangeTrades_CreateDateTime)
    select $5, excsegmt::integer, trim(f[1])::date, trim(f[2]), trim(f[3]), trim(f[4]), trim(f[5]),
        upper(trim(f[6])), trim(f[7])::numeric, trim(f[8])::numeric, 'CTT', modifyuser::integer, localtimestamp
    from csv_rows(filepath);
end
$$;

-- A date in a procedure's text parameter: '' or null is none.
create or replace function to_datetime(value text) returns timestamp language sql immutable as $$
    select nullif(trim(value), '')::timestamp
$$;

-- F&O product details by Module: SelExchange (series), SelCropAction (corporate actions),
-- SelDailyStatForFo (daily statistics between FromDt and ToDt, of expiry ExpDt and strike ESP),
-- SelExpDateFrmEquity (the product's expiries), SelStrickPrFrmEquity (strike prices of an expiry).
-- ExchSegmentID '0' means every exchange segment.
create or replace function SP_EQTY_NEW(module text, productid text default null, exchsegmentid text default null,
    fromdt text default null, todt text default null, expdt text default null, esp text default null)
returns setof refcursor language plpgsql as $$
declare
    result refcursor := 'sp_eqty_new';
begin
    if module = 'SelExchange' then
        open result for
            select Equity_SeriesID, Equity_TickerSymbol, Equity_FOIdentifier, Equity_Series, Equity_StrikePrice, Equity_TradingLot,
                Equity_TradingUOM, Equity_DeliveryLot, Equity_DeliveryUOM, Equity_PriceUnits, Equity_PriceUOM, Equity_EffectUntil
            from Master_Equity
            where Equity_ProductID = productid::integer and (coalesce(exchsegmentid, '0') = '0' or Equity_ExchSegmentID = exchsegmentid::integer)
            order by Equity_EffectUntil, Equity_SeriesID;
    elsif module = 'SelCropAction' then
        open result for
            select CorporateAction_Type, CorporateAction_Ratio, CorporateAction_RecordDate, CorporateAction_ExDate, CorporateAction_Remarks
            from Master_CorporateActions where CorporateAction_ProductID = productid::integer
            order by CorporateAction_ExDate desc;
    elsif module = 'SelDailyStatForFo' then
        open result for
            select DailyStat_DateTime, Equity_TickerSymbol, Equity_StrikePrice, DailyStat_Open, DailyStat_High, DailyStat_Low, DailyStat_Close,
                DailyStat_SettlementPrice, DailyStat_OpenInterest, DailyStat_TradedQuantity
            from Trans_DailyStatistics join Master_Equity on Equity_SeriesID = DailyStat_ProductSeriesID
            where Equity_ProductID = productid::integer
                and (to_datetime(fromdt) is null or DailyStat_DateTime >= to_datetime(fromdt))
                and (to_datetime(todt) is null or DailyStat_DateTime < to_datetime(todt) + interval '1 day')
                and (to_datetime(expdt) is null or Equity_EffectUntil::date = to_datetime(expdt)::date)
                and (nullif(trim(esp), '') is null or Equity_StrikePrice = esp::numeric)
            order by DailyStat_DateTime, Equity_TickerSymbol;
    elsif module = 'SelExpDateFrmEquity' then
        open result for
            select to_char(Equity_EffectUntil, 'DD Mon YYYY') as Equity_EffectUntil
            from Master_Equity where Equity_ProductID = productid::integer and Equity_EffectUntil is not null
            group by Equity_EffectUntil order by Master_Equity.Equity_EffectUntil;
    elsif module = 'SelStrickPrFrmEquity' then
        open result for
            select distinct Equity_StrikePrice from Master_Equity
            where Equity_ProductID = productid::integer and Equity_StrikePrice is not null
                and Equity_EffectUntil::date = to_datetime(expdt)::date
            order by Equity_StrikePrice;
    else
        raise exception 'SP_EQTY_NEW: unknown module %', module;
    end if;
    return next result;
end
$$;

-- Removes a brokerage setup of the company, client (customer, group or broker) and segment.
create or replace function BrokerageMain_Delete(brokeragemain_id text, company text, client text, segment text)
returns void language sql as $$
    delete from Config_BrokerageMain
    where Config_BrokerageMain.BrokerageMain_ID = $1::integer and BrokerageMain_CompanyID = $2
        and BrokerageMain_CustomerID = $3 and BrokerageMain_SegmentID = $4::integer
$$;
