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
